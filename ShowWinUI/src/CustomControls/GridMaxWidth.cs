/*
 * Defines an attached double on a TabViewItem, read and written through the static accessors. It
 * reads 200 when nothing was set.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

using Microsoft.UI.Xaml.Media;

namespace ShowWinUI.CustomControls
{
    public class GridMaxWidth
    {
        // Register a custom property for TabViewItem
        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.RegisterAttached("Width", typeof(double), typeof(GridMaxWidth), new PropertyMetadata(200d));

        public static double GetWidth(TabViewItem tabViewItem)
        {
            return (double)tabViewItem.GetValue(WidthProperty);
        }

        public static void SetWidth(TabViewItem tabViewItem, double value)
        {
            tabViewItem.SetValue(WidthProperty, value);
        }
    }
}
