/*
 * Hosts one WebView2 that shows the popup URL handed in by a HomeViewModel, and swaps it for a
 * no-network page while the machine lacks internet access. OnNavigatedTo builds the control, picks
 * the first page from NetworkCheck and subscribes to NetworkStatusChanged. Each change is
 * debounced, tested in CheckNetworkStatus, sent to the main window's dispatcher by LoadUI, and
 * acted on by NetworkStatusDepends only when the status string changes. The last real page is kept
 * in the view model's CurrentPopupUrl so that reconnecting can return to it. Once the core is
 * ready, the page registers itself as HomeViewModel.LoginPage.
 */
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.Web.WebView2.Core;
using ShowWinUI.Base;
using ShowWinUI.Util;
using System;
using System.Linq;
using WinRT;
using Windows.Networking.Connectivity;
using Evdeza.Logging;

namespace ShowWinUI.View
{
    public sealed partial class LoginPage : Page
    {
        private static Evdeza.Logging.Logger.ILogger Logger = Evdeza.Logging.LogManager.GetLogger();

        private string _lastStatus = string.Empty;

        /// <summary>
        /// Holds the last status given to NetworkStatusDepends; it starts null, so the first
        /// "Connected" or "Disconnected" always differs from it and is applied.
        /// </summary>
        public string LastStatus { get; set; }

        public ShowWinUI.ViewModel.LoginPageViewModel ViewModel { get; set; }

        /// <summary>
        /// MinValue makes the very first network event always pass the 500 ms test.
        /// </summary>
        private DateTime _lastEventTime = DateTime.MinValue;
        /// <summary>
        /// True while a delayed recheck is scheduled, so a burst of events schedules at most one
        /// recheck.
        /// </summary>
        private bool _recheckPending;
        /// <summary>
        /// OnNavigatedTo replaces this with a newly configured control before adding it to nmgrid.
        /// </summary>
        public WebView2 nmWebview2 = new WebView2();
        public LoginPage()
        {
            InitializeComponent();
            this.ViewModel = new ShowWinUI.ViewModel.LoginPageViewModel();
        }

        private void NetworkInformation_NetworkStatusChanged(object sender)
        {
            try
            {
                var now = DateTime.Now;
                // Network status events can arrive in bursts; any event within 500 ms of the last
                // handled one is dropped, and one check follows once the 500 ms have passed, so a
                // burst triggers a status check at its start and one at its end.
                if ((now - _lastEventTime).TotalMilliseconds < 500)
                {
                    if (!_recheckPending)
                    {
                        _recheckPending = true;
                        // The delayed call re-enters this handler from a task continuation. It
                        // clears the flag first so that later bursts can schedule again, and any
                        // UI work it causes goes through LoadUI's dispatcher.
                        _ = Task.Delay(500).ContinueWith(_ => { _recheckPending = false; NetworkInformation_NetworkStatusChanged(sender); });
                    }
                    return;
                }

                _lastEventTime = now;

                CheckNetworkStatus();
            }
            catch (Exception ex)
            {
                Logger.Error($"Error in LoginPage.cs(NetworkInformation_NetworkStatusChanged Event: {ex.Message}");
            }
        }
        /// <summary>
        /// Applies the same test as CheckNetworkStatus but returns the result; any exception counts
        /// as offline.
        /// </summary>
        public bool NetworkCheck()
        {
            try
            {
                ConnectionProfile profile = NetworkInformation.GetInternetConnectionProfile();
                // Only full InternetAccess counts; LocalAccess, ConstrainedInternetAccess, None or
                // a missing profile all give false.
                if (profile != null && profile.GetNetworkConnectivityLevel() == NetworkConnectivityLevel.InternetAccess)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                Logger.Error($"Error in LoginPage.cs(NetworkCheck Event: {ex.Message}");
                return false;
            }
        }
        private void CheckNetworkStatus()
        {
            var profile = NetworkInformation.GetInternetConnectionProfile();
            if (profile != null && profile.GetNetworkConnectivityLevel() == NetworkConnectivityLevel.InternetAccess)
            {
                LoadUI("Connected");
            }
            else
            {
                LoadUI("Disconnected");
            }
        }

        private void LoadUI(string message)
        {
            try
            {
                // This method can be called from a network or task thread, so the work is queued
                // on the main window's dispatcher, where the WebView2 is driven. The
                // compare-and-set of LastStatus also runs there, one item at a time.
                ViewModel.HomeViewModel.MainWindow_VM.MainWindow_cs.DispatcherQueue.TryEnqueue(() =>
                {
                    // Repeated identical statuses, such as two "Connected" results at the start
                    // and end of a burst, cause no second navigation.
                    if (LastStatus != message)
                    {
                        LastStatus = message;
                        NetworkStatusDepends(message);
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Error($"Error in LoginPage.cs(LoadUI Event: {ex.Message}");
            }
        }

        public void NetworkStatusDepends(string msg)
        {
            try
            {
                // The result of CheckFirstTimeNetwork decides only how a reconnect is handled; a
                // disconnect is handled the same way in both branches.
                if (!CheckFirstTimeNetwork())
                {
                    if (msg == "Connected")
                    {
                        if (nmWebview2 != null && nmWebview2.CoreWebView2 != null)
                        {
                            // Without the first-time setting, a reconnect always reloads
                            // CurrentPopupUrl, even if the view already shows it.
                            nmWebview2.CoreWebView2.Navigate(this.ViewModel.CurrentPopupUrl);
                        }
                    }
                    else
                    {
                        if (nmWebview2 != null && nmWebview2.CoreWebView2 != null)
                        {
                            // Saves the page being left so that a reconnect can return to it; the
                            // no-network page itself is never saved as the target. Example: while
                            // on page A, a disconnect stores A and shows the no-network page, and
                            // the next reconnect navigates back to A.
                            if (nmWebview2.CoreWebView2.Source != this.ViewModel.HomeViewModel.HomeNoNetworkString)
                            {
                                this.ViewModel.CurrentPopupUrl = nmWebview2.CoreWebView2.Source;
                            }
                            nmWebview2.CoreWebView2.Navigate(this.ViewModel.HomeViewModel.HomeNoNetworkString);
                        }
                    }

                }
                else
                {
                    if (msg == "Connected")
                    {
                       
                            if (nmWebview2 != null && nmWebview2.CoreWebView2 != null)
                            {
                                // With the setting present, a reconnect only navigates away from
                                // the no-network page and leaves any other current page alone.
                                if (nmWebview2.CoreWebView2.Source == this.ViewModel.HomeViewModel.HomeNoNetworkString)
                                {
                                    nmWebview2.CoreWebView2.Navigate(this.ViewModel.CurrentPopupUrl);
                                }
                            }
                       
                    }
                    else
                    {
                        if (nmWebview2 != null && nmWebview2.CoreWebView2 != null)
                        {
                            if (nmWebview2.CoreWebView2.Source != this.ViewModel.HomeViewModel.HomeNoNetworkString)
                            {
                                this.ViewModel.CurrentPopupUrl = nmWebview2.CoreWebView2.Source;
                            }
                            nmWebview2.CoreWebView2.Navigate(this.ViewModel.HomeViewModel.HomeNoNetworkString);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"Error in LoginPage.cs(NetworkStatusDepends Event: {ex.Message}");
            }
        }

        private bool CheckFirstTimeNetwork()
        {
            try
            {
                // Convert.ToString turns a missing (null) setting into an empty string, so only a
                // stored non-empty value makes this true; a failed read counts as not set.
                if (!string.IsNullOrEmpty(Convert.ToString(ShowCommonUtil.GetValueFromLocalSettings("IsFirstTimeNetworkCheck"))))
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Logger.Error($"Error in LoginPage.cs(CheckFirstTimeNetwork Event: {ex.Message}");
                return false;
            }
        }




        /// <summary>
        /// Set up only when the parameter carries a non-empty GlobalPopupUrl. Each such navigation
        /// makes a new page with its own WebView2; the page subscribes to NetworkStatusChanged
        /// until the frame navigates away from it.
        /// </summary>
        protected async override void OnNavigatedTo(NavigationEventArgs e)
        {
            try
            {
                base.OnNavigatedTo(e);
                if (e.Parameter != null)
                {
                    ViewModel.HomeViewModel = e.Parameter as ShowWinUI.ViewModel.HomeViewModel;
                    if (!string.IsNullOrEmpty(ViewModel.HomeViewModel.GlobalPopupUrl))
                    {
                        // Seeds the return target, so the first reconnect after an offline start
                        // goes to the popup page.
                        this.ViewModel.CurrentPopupUrl = this.ViewModel.HomeViewModel.GlobalPopupUrl;
                        NetworkInformation.NetworkStatusChanged += NetworkInformation_NetworkStatusChanged;
                        nmWebview2 = new WebView2();
                        nmWebview2.RequestedTheme = ElementTheme.Light;
                        nmWebview2.HorizontalAlignment = HorizontalAlignment.Stretch;
                        nmWebview2.VerticalAlignment = VerticalAlignment.Stretch;
                        nmgrid.Children.Add(nmWebview2);
                        // Subscribed before Source is set and before EnsureCoreWebView2Async, so
                        // the handler is attached whichever of them creates the core.
                        nmWebview2.CoreWebView2Initialized += NmWebview2_CoreWebView2Initialized;
                        // The initial page follows the current connectivity; later changes arrive
                        // through the event subscribed above, and until the core exists the null
                        // checks in NetworkStatusDepends skip navigation.
                        if (NetworkCheck())
                        {
                            nmWebview2.Source = new Uri(this.ViewModel.HomeViewModel.GlobalPopupUrl);
                        }
                        else
                        {
                            nmWebview2.Source = new Uri(this.ViewModel.HomeViewModel.HomeNoNetworkString);
                        }
                        // Awaiting here means the LoginPage reference below is set only after the
                        // core has been created.
                        await nmWebview2.EnsureCoreWebView2Async();
                        this.ViewModel.HomeViewModel.LoginPage = this;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"Error in LoginPage.cs(OnNavigatedTo Method: {ex.Message}");
            }
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            try
            {
                base.OnNavigatedFrom(e);
                // Undoes the subscription made in OnNavigatedTo, so a page the frame has left
                // stops reacting to network changes.
                NetworkInformation.NetworkStatusChanged -= NetworkInformation_NetworkStatusChanged;
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in LoginPage.cs(OnNavigatedFrom Method: {ex.Message}");
            }
        }

        private void NmWebview2_CoreWebView2Initialized(WebView2 sender, CoreWebView2InitializedEventArgs args)
        {
            try
            {
                string appVersion = Convert.ToString(ShowCommonUtil.GetValueFromLocalSettings("APP_Version"));
                string currentUserAgent = sender.CoreWebView2.Settings.UserAgent;
                // The suffix is appended only when it is not already there, so initializing again
                // does not grow the user agent; the suffix carries the APP_Version local setting
                // in parentheses.
                if (currentUserAgent.Contains("ShowUWP"))
                {
                    sender.CoreWebView2.Settings.UserAgent = currentUserAgent;
                }
                else
                {
                    sender.CoreWebView2.Settings.UserAgent = sender.CoreWebView2.Settings.UserAgent + $" ShowUWP({appVersion})ShowJRE";
                }
                // Zoom, swipe navigation, the status bar, dev tools and the default context menus
                // are turned off, while script dialogs such as alert stay on.
                sender.CoreWebView2.Settings.IsZoomControlEnabled = false;
                sender.CoreWebView2.Settings.IsPinchZoomEnabled = false;
                sender.CoreWebView2.Settings.AreDevToolsEnabled = false;
                sender.CoreWebView2.Settings.IsSwipeNavigationEnabled = false;
                sender.CoreWebView2.Settings.IsStatusBarEnabled = false;
                sender.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                sender.CoreWebView2.Settings.AreDefaultScriptDialogsEnabled = true;
                // Web messages must be enabled for the WebMessageReceived handler attached below
                // to receive posts from page script.
                sender.CoreWebView2.Settings.IsWebMessageEnabled = true;
                // Requests to host name local are served from the ImageFolder path, and requests
                // to showWindowsVirtualHostFolderAccess from VirtualHostFolder, both with
                // cross-origin access allowed.
                sender.CoreWebView2.SetVirtualHostNameToFolderMapping("local", this.ViewModel.HomeViewModel.ImageFolder.Path, CoreWebView2HostResourceAccessKind.Allow);
                sender.CoreWebView2.SetVirtualHostNameToFolderMapping("showWindowsVirtualHostFolderAccess", this.ViewModel.HomeViewModel.VirtualHostFolder, CoreWebView2HostResourceAccessKind.Allow);

                // Messages from the page are handled by the HomeViewModel, not by this page.
                sender.CoreWebView2.WebMessageReceived += ViewModel.HomeViewModel.WebMessageReceived;
            }
            catch (Exception ex)
            {
                Logger.Error($"Error in LoginPage.cs(NmWebview2_CoreWebView2Initialized Method: {ex.Message}");
            }
        }
    }
}
