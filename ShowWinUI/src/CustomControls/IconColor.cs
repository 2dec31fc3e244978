/*
 * Defines an attached Brush on a TabViewItem, set and read through the static pair.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace ShowWinUI.CustomControls
{
    public class IconColor
    {
        // Register the attached property Icon Color    
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.RegisterAttached("Foreground", typeof(Brush), typeof(IconColor), new PropertyMetadata(null));
        /// <summary>
        /// Null when no brush was set.
        /// </summary>
        public static Brush GetForeground(TabViewItem tabViewItem)
        {
            return (Brush)tabViewItem.GetValue(ColorProperty);
        }

        public static void SetForeground(TabViewItem tabViewItem, Brush value)
        {
            tabViewItem.SetValue(ColorProperty, value);
        }
    }
}
