using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace ShowWinUI.CustomControls
{
    /// <summary>
    /// Attached property for the separator visibility on a tab item, visible by default.
    /// </summary>
    public class SeperatorVisibility
    {
        // Register the attached property top bar separator visibility
        public static readonly DependencyProperty VisibilityProperty =
            DependencyProperty.RegisterAttached("Visibility", typeof(Visibility), typeof(SeperatorVisibility), new PropertyMetadata(Visibility.Visible));

        // Getter for the attached property top bar separator visibility
        public static Visibility GetVisibility(TabViewItem tabViewItem)
        {
            // Reading needs a TabViewItem; the property cannot be read through this accessor from
            // other elements.
            return (Visibility)tabViewItem.GetValue(VisibilityProperty);
        }

        // Setter for the attached property top bar separator visibility
        public static void SetVisibility(TabViewItem tabViewItem, Visibility value)
        {
            tabViewItem.SetValue(VisibilityProperty, value);
        }
    }
}
