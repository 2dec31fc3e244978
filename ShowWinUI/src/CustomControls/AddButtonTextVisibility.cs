/*
 * Defines an attached Visibility property for TabView, registered as "VisibilityButton" and
 * defaulting to Collapsed, read and written through the static accessors.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace ShowWinUI.CustomControls
{
    public class AddButtonTextVisibility
    {
        public static readonly DependencyProperty AddButtonTextVisibilityProperty =
            DependencyProperty.RegisterAttached("VisibilityButton",
                typeof(Visibility), typeof(AddButtonTextVisibility),
                new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// The accessor names follow the registered name VisibilityButton, not the field name.
        /// </summary>
        public static Visibility GetVisibilityButton(TabView tabView)
        {
            return (Visibility)tabView.GetValue(AddButtonTextVisibilityProperty);
        }
        public static void SetVisibilityButton(TabView tabView, Visibility value)
        {
            tabView.SetValue(AddButtonTextVisibilityProperty, value);
        }

    }
}
