/*
 * Defines an attached string on a TabViewItem that holds glyph text, set and read through the
 * static pair. It reads as an empty string when never set.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

using Microsoft.UI.Xaml.Media;

namespace ShowWinUI.CustomControls
{
    public class FontIconSource
    {
        // Register the attached property FontIcon Glyph 

        public static readonly DependencyProperty FontIconProperty =
                    DependencyProperty.RegisterAttached("FontIconGlyph", typeof(string), typeof(FontIconSource), new PropertyMetadata(string.Empty));

        public static string GetFontIconGlyph(TabViewItem tabViewItem)
        {
            return (string)tabViewItem.GetValue(FontIconProperty);
        }

        public static void SetFontIconGlyph(TabViewItem tabViewItem, string value)
        {
            tabViewItem.SetValue(FontIconProperty, value);
        }
    }
}
