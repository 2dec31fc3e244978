using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace ShowWinUI.CustomControls
{
    /// <summary>
    /// Attached add icon visibility for a tab item; unlike the others it defaults to collapsed, so
    /// it must be set to show.
    /// </summary>
    public class AddIconVisibilitySource
    {
        // Register the attached property top bar Add Icon visibility
        public static readonly DependencyProperty AddIconVisibilityProperty =
            DependencyProperty.RegisterAttached("AddIconVisibility", typeof(Visibility), typeof(AddIconVisibilitySource), new PropertyMetadata(Visibility.Collapsed));

        // Getter for the attached property top bar Add Icon visibility
        public static Visibility GetAddIconVisibility(TabViewItem tabViewItem)
        {
            // The cast assumes a Visibility value, which the registered type and default
            // guarantee.
            return (Visibility)tabViewItem.GetValue(AddIconVisibilityProperty);
        }

        // Setter for the attached property top bar Add Icon visibility
        public static void SetAddIconVisibility(TabViewItem tabViewItem, Visibility value)
        {
            tabViewItem.SetValue(AddIconVisibilityProperty, value);
        }
    }
}
