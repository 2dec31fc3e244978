/*
 * Defines an attached ICommand slot on a TabView, so markup or bindings can hand the control a
 * command object to invoke. The getter returns null when no command was set.
 */
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Shapes;
using System.Windows.Input;

namespace ShowWinUI.CustomControls
{
    public class DownloadCommand
    {
        /// <summary>
        /// The registered name is DownloadClick, not DownloadCommand, to match GetDownloadClick and
        /// SetDownloadClick. Markup therefore writes DownloadCommand.DownloadClick.
        /// </summary>
        public static readonly Microsoft.UI.Xaml.DependencyProperty DownloadCommandProperty =
            Microsoft.UI.Xaml.DependencyProperty.RegisterAttached(
               "DownloadClick",
               typeof(ICommand),
               typeof(DownloadCommand),
               new Microsoft.UI.Xaml.PropertyMetadata(null));

        public static System.Windows.Input.ICommand GetDownloadClick(
          Microsoft.UI.Xaml.Controls.TabView tabView)
        {
            return (System.Windows.Input.ICommand)
              tabView.GetValue(DownloadCommandProperty);
        }

        public static void SetDownloadClick(
          Microsoft.UI.Xaml.Controls.TabView tabView, ICommand value)
        {
            tabView.SetValue(DownloadCommandProperty, value);
        }
    }
}
