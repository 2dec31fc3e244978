/*
 * Defines an attached string on a TabViewItem, set and read through the static pair. It yields an
 * empty string when never assigned.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

using Microsoft.UI.Xaml.Media;

namespace ShowWinUI.CustomControls
{
    public class HeaderText
    {
        // Register the attached property Header text 

        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.RegisterAttached("Header", typeof(string), typeof(HeaderText), new PropertyMetadata(string.Empty));

        public static string GetHeader(TabViewItem tabViewItem)
        {
            return (string)tabViewItem.GetValue(HeaderProperty);
        }
        public static void SetHeader(TabViewItem tabViewItem, string value)
        {
            tabViewItem.SetValue(HeaderProperty, value);
        }
    }
}
