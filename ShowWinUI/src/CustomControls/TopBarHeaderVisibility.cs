using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace ShowWinUI.CustomControls
{
    /// <summary>
    /// Attached to the TabView itself, not its items, for top bar header visibility; defaults to
    /// visible.
    /// </summary>
    public class TopBarHeaderVisibility
    {
        // Register the attached property top bar header visibility
        public static readonly DependencyProperty TopBarHeaderVisibilityProperty =
            DependencyProperty.RegisterAttached("HeaderVisibility", typeof(Visibility), typeof(TopBarHeaderVisibility), new PropertyMetadata(Visibility.Visible));

        // Getter for the attached property top bar header visibility
        public static Visibility GetHeaderVisibility(TabView tabView)
        {
            return (Visibility)tabView.GetValue(TopBarHeaderVisibilityProperty);
        }

        // Setter for the attached property top bar header visibility
        public static void SetHeaderVisibility(TabView tabView, Visibility value)
        {
            tabView.SetValue(TopBarHeaderVisibilityProperty, value);
        }
    }
}
