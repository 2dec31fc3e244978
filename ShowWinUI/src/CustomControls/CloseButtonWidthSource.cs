/*
 * Defines an attached double on a TabView, stored and read only through the static accessors. The
 * getter casts the stored value to double.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace ShowWinUI.CustomControls
{
    public class CloseButtonWidthSource
    {
        /// <summary>
        /// Registered as CloseButtonWidth, the same name as the Get and Set suffix that markup
        /// refers to.
        /// </summary>
        public static readonly DependencyProperty CloseButtonWidthSourceProperty = DependencyProperty.RegisterAttached("CloseButtonWidth", typeof(double), typeof(CloseButtonWidthSource), new PropertyMetadata(null));

        public static double GetCloseButtonWidth(TabView tabView)
        {
            return (double)tabView.GetValue(CloseButtonWidthSourceProperty);
        }

        public static void SetCloseButtonWidth(TabView tabView, double value)
        {
            tabView.SetValue(CloseButtonWidthSourceProperty, value);
        }
    }
}
