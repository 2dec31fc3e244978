/*
 * Turns a hex color string into a Windows.UI.Color, with full alpha for six-digit input.
 */
using System;
using System.Globalization;

namespace ShowWinUI.Utils
{
    public static class ColorHelper
    {
        /// <summary>
        /// Parses "#RRGGBB" (opaque) or "#AARRGGBB", the form Color.ToString() gives back.
        /// </summary>
        public static Windows.UI.Color ToColor(string hex)
        {
            string digits = hex.TrimStart('#');
            if (digits.Length == 6)
                digits = "FF" + digits;
            if (digits.Length != 8)
                throw new FormatException("Not a #RRGGBB or #AARRGGBB color: " + hex);
            uint argb = uint.Parse(digits, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            // For example, "#80102030" parses to 0x80102030; shifting by 24, 16 and 8 and casting
            // to byte gives 0x80, 0x10, 0x20 and 0x30.
            return Windows.UI.Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }
    }
}
