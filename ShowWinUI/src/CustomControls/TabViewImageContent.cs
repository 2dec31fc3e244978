/*
 * Defines an attached property on a TabViewItem that can hold a value of any type, read and
 * written through the static pair. It reads null when nothing was set.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace ShowWinUI.CustomControls
{
    public class TabViewImageContent
    {
        /// <summary>
        /// Registered as TabViewImageContentItem, which matches the accessor suffix.
        /// </summary>
        public static readonly DependencyProperty TabViewImageContentProperty = DependencyProperty.RegisterAttached("TabViewImageContentItem", typeof(object), typeof(TabViewImageContent), new PropertyMetadata(null));

        public static object GetTabViewImageContentItem(TabViewItem tabViewItem)
        {
            return tabViewItem.GetValue(TabViewImageContentProperty);
        }

        public static void SetTabViewImageContentItem(TabViewItem tabViewItem, object value)
        {
            tabViewItem.SetValue(TabViewImageContentProperty, value);
        }
    }
}
