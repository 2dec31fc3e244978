using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

using Microsoft.UI.Xaml.Media;

namespace ShowWinUI.CustomControls
{
    /// <summary>
    /// Attached property for a tab item's header text visibility, visible unless set.
    /// </summary>
    public class HeaderTextVisibility
    {
        // Register the attached property Header text visibility
        public static readonly DependencyProperty VisibilityPropertyHeader =
            DependencyProperty.RegisterAttached("VisibilityValue", typeof(Visibility), typeof(HeaderTextVisibility), new PropertyMetadata(Visibility.Visible));

        // Getter for the attached property Header text visibility
        public static Visibility GetVisibilityValue(TabViewItem tabViewItem)
        {
            // The cast assumes the stored value is a Visibility, which the registered type and
            // default guarantee.
            return (Visibility)tabViewItem.GetValue(VisibilityPropertyHeader);
        }

        // Setter for the attached property Header text visibility
        public static void SetVisibilityValue(TabViewItem tabViewItem, Visibility value)
        {
            tabViewItem.SetValue(VisibilityPropertyHeader, value);
        }
    }
}
