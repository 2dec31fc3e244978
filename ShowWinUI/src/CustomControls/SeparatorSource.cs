/*
 * Defines an attached Visibility on a TabView, read and written through the static accessors.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace ShowWinUI.CustomControls
{
    public class SeparatorSource
    {
        /// <summary>
        /// Registered as Separator, which matches the GetSeparator and SetSeparator suffix that
        /// XAML looks up.
        /// </summary>
        public static readonly DependencyProperty SeparatorProperty = DependencyProperty.RegisterAttached("Separator", typeof(Visibility), typeof(SeparatorSource), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Visible when no value was set.
        /// </summary>
        public static Visibility GetSeparator(TabView tabView)
        {
            return (Visibility)tabView.GetValue(SeparatorProperty);
        }

        public static void SetSeparator(TabView tabView, Visibility value)
        {
            tabView.SetValue(SeparatorProperty, value);
        }
    }
}
