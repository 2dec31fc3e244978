/*
 * Holds one shared Windows color parsed once from a hex string.
 */
using ShowWinUI.Utils;

namespace ShowWinUI.Helper
{
    public static class ColorCodeHelper
    {
        //----#E42527----
        public static Windows.UI.Color Loadercolor = ColorHelper.ToColor("#E42527");
    }
}
