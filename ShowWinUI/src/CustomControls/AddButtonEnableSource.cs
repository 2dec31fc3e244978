/*
 * Defines an attached bool on a TabView, read and written through the static Get and Set pair. It
 * reads true when nothing was set.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace ShowWinUI.CustomControls
{
    public class AddButtonEnableSource
    {
        /// <summary>
        /// Registered as AddButtonEnable, which matches the accessor suffix that XAML uses to find
        /// this property.
        /// </summary>
        public static readonly DependencyProperty AddButtonEnableSourceProperty = DependencyProperty.RegisterAttached("AddButtonEnable", typeof(bool), typeof(AddButtonEnableSource), new PropertyMetadata(true));

        public static bool GetAddButtonEnable(TabView tabView)
        {
            return (bool)tabView.GetValue(AddButtonEnableSourceProperty);
        }

        public static void SetAddButtonEnable(TabView tabView, bool value)
        {
            tabView.SetValue(AddButtonEnableSourceProperty, value);
        }
    }
}
