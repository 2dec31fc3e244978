/*
 * Defines an attached double on a TabView, read and written through the static accessor pair. The
 * getter casts the stored value to double.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace ShowWinUI.CustomControls
{
    public class DisplayBasedWidthSource
    {
        /// <summary>
        /// Registered as DisplayBasedWidth, which matches the accessor suffix that XAML resolves.
        /// </summary>
        public static readonly DependencyProperty DisplayBasedWidthSourceProperty = DependencyProperty.RegisterAttached("DisplayBasedWidth", typeof(double), typeof(DisplayBasedWidthSource), new PropertyMetadata(null));

        public static double GetDisplayBasedWidth(TabView tabView)
        {
            return (double)tabView.GetValue(DisplayBasedWidthSourceProperty);
        }

        public static void SetDisplayBasedWidth(TabView tabView, double value)
        {
            tabView.SetValue(DisplayBasedWidthSourceProperty, value);
        }
    }
}
