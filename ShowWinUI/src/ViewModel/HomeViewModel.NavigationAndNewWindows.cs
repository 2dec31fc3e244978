/*
 * Routes WebView2 navigation and new-window events for the home view model, and keeps toolbar and
 * title-bar state in step with the tabs. A new-window request sets IsNewWindowRequest. The next
 * navigation that does not go to the reload page writes its URL into LastCreatedTabViewModel and
 * clears the flag. URLs are matched to open tabs by their first three path segments, so an
 * existing tab is focused or reused instead of opening a duplicate. Popup requests become themed
 * child windows, tabs, or system-browser launches, depending on the window name.
 * selectedMultiWindow and selectedVersionId are set before a child frame is navigated to
 * AppWindowPage, which receives this view model.
 */
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ShowWinUI.Base;
using ShowWinUI.Model;
using ShowWinUI.Util;
using ShowWinUI.Utils;
using System;
using System.IO.Compression;
using System.Net.Http;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Graphics;
using System.IO;
using Evdeza.Logging;
using ShowWinUI.View;
using Windows.Data.Json;
using System.Linq;

namespace ShowWinUI.ViewModel
{
    public partial class HomeViewModel : BaseClass
    {
        /// <summary>
        /// Runs for every navigation of a web view this handler is attached to. It only acts while
        /// a new-window request is pending, so ordinary navigations inside a tab leave tab URLs
        /// alone.
        /// </summary>
        private void CoreWebView2_NavigationStarting(CoreWebView2 sender, CoreWebView2NavigationStartingEventArgs args)
        {
            try
            {
                string newRedirectedUrl = args.Uri.ToString();
                // Navigations to the local reload page are ignored and leave the pending flag set,
                // so the next real navigation is the one that gets bound.
                if (!newRedirectedUrl.Contains("http://local/reload.html"))
                {
                    // The flag is cleared right after binding, so each new-window request binds at
                    // most one URL.
                    if (this.IsNewWindowRequest == true)
                    {
                        BindRedirectedUrltoTabViewList(newRedirectedUrl);
                        IsNewWindowRequest = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(CoreWebView2_NavigationStarting Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Resets every edit and tab menu flag to hidden or disabled. It then asks the sender's
        /// page for its menu options and the first tab's page whether import may be enabled.
        /// Finally it recomputes the tab-navigation flags from the selected tab's position.
        /// </summary>
        public void TopBarVisibility(CoreWebView2 sender)
        {
            try
            {
                // These flags are all switched off here before any page answers. Anything that
                // should be shown has to be turned back on later by the code that handles the
                // page's reply.
                IsAccoutPageActive = Visibility.Collapsed;
                IsAddButtonEnable = false;
                IsCloseTab = false;
                IsCutActive = false;
                IsCopyActive = false;
                IsPasteActive = false;
                IsCanShowUndo = false;
                IsCanShowRedo = false;
                IsCanShowZoom = false;
                IsCanShowDelete = false;
                IsCanShowDuplicate = false;
                IsCanShowHome = false;
                IsCanShowRecentlyClosed = false;
                JsonObject JsonMenuOption = new JsonObject();
                JsonObject JsonCheckImportOption = new JsonObject();
                JsonMenuOption["operation"] = JsonValue.CreateStringValue("Action_menuOptions");
                JsonCheckImportOption["operation"] = JsonValue.CreateStringValue("Action_canEnableImportMenu");
                // The menu-options request goes to the web view that raised the call, not to the
                // first tab.
                sender.PostWebMessageAsJson(JsonMenuOption.ToString());
                // The import check is sent to the first tab's web view. Import stays disabled
                // until something turns it back on. With no tabs, import keeps its previous value.
                if (TabViewList != null && TabViewList.Count > 0)
                {
                    IsImportOptionEnable = false;
                    var firstTabViewModel = TabViewList.FirstOrDefault();
                    var firstGrid = firstTabViewModel.DataContent as Grid;
                    var vmgridChild = firstGrid.Children;
                    var firstWebView2 = vmgridChild.FirstOrDefault() as WebView2;
                    firstWebView2.CoreWebView2?.PostWebMessageAsJson(JsonCheckImportOption.ToString());
                }

                // The position is counted from 1. Example with 3 tabs: selecting the 2nd shows
                // next, previous and close-right. Selecting the 3rd hides next and close-right but
                // shows previous. Selecting the 1st hides previous.
                int currentTabIndex = 1;
                foreach (var tabModel in this.TabViewList)
                {
                    if (tabModel.IsSelected)
                    {
                        // When no tab is selected, the next, close-right and previous flags keep
                        // whatever values they had before.
                        if (currentTabIndex == this.TabViewList.Count)
                        {
                            IsCanShowNextTab = false;
                            IsCanShowCloseRightTab = false;
                        }
                        else if (currentTabIndex < this.TabViewList.Count)
                        {
                            IsCanShowNextTab = true;
                            IsCanShowCloseRightTab = true;
                        }
                        if (currentTabIndex != 1)
                        {
                            IsCanShowPreviousTab = true;
                        }
                        else
                        {
                            IsCanShowPreviousTab = false;
                        }
                    }
                    currentTabIndex++;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(TopBarVisibility Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Opens a URL sent from a web message as a tab, unless an open tab already covers it. The
        /// cleaned URL is stored in PrimaryUrl before tab creation so that the tab-building calls
        /// can read it.
        /// </summary>
        public void newTab_WM(string url)
        {
            try
            {
                string parsedUrl = StaticStrings.ExtractText(url);
                PrimaryUrl = parsedUrl;
                // AlreadyOpenedTabChecking may select or renavigate an existing tab. A true result
                // means that work is done and no tab is built.
                if (AlreadyOpenedTabChecking(parsedUrl) == true)
                    return;
                CreatingTabViewUI();
                ListingPageUIFunctionality();
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(newTab_WM Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Does not build a tab itself. It sends an Action_newTab message with empty data to the
        /// first tab's web view, and that page starts the new tab. With no tabs open, nothing
        /// happens.
        /// </summary>
        public void AddNewTab()
        {
            try
            {
                if (TabViewList != null && TabViewList.Count > 0)
                {
                    var firstTabViewModel = TabViewList.FirstOrDefault();
                    var firstGrid = firstTabViewModel.DataContent as Grid;
                    var vmgridChild = firstGrid.Children;
                    var firstWebView2 = vmgridChild.FirstOrDefault() as WebView2;
                    JsonObject JsonAddNewTab = new JsonObject();
                    JsonAddNewTab["operation"] = JsonValue.CreateStringValue("Action_newTab");
                    JsonAddNewTab["data"] = JsonValue.CreateStringValue("");
                    PostToHomePage(firstWebView2, JsonAddNewTab.ToString());
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(AddNewTab Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Writes a redirected URL onto the tab recorded as LastCreatedTabViewModel. The tab is
        /// found by reference equality, so a tab whose URL happens to match is never chosen by
        /// mistake.
        /// </summary>
        public void BindRedirectedUrltoTabViewList(string redirectedUrl)
        {
            try
            {
                foreach (TabViewModel tabViewModel in TabViewList)
                {
                    if (tabViewModel == LastCreatedTabViewModel)
                    {
                        var firstGrid = tabViewModel.DataContent as Grid;
                        var vmgridChild = firstGrid.Children;
                        var firstWebView2 = vmgridChild.FirstOrDefault() as WebView2;
                        if (tabViewModel.Url != redirectedUrl)
                            tabViewModel.Url = redirectedUrl;
                        // The marker is swapped for a new empty instance that is not in
                        // TabViewList, so later redirects cannot overwrite this tab's URL again.
                        LastCreatedTabViewModel = new TabViewModel();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(BindRedirectedUrltoTabViewList Method: " + ex.Message);
            }
        }
        /// <summary>
        /// Redirects a tab to the offline page only when all of these hold: the navigation failed,
        /// NetworkCheck reports no network, and WebView2 reports the Disconnected status. Other
        /// failures fall through to WebView2's own error page.
        /// </summary>
        private void CoreWebView2_NavigationCompleted(CoreWebView2 sender, CoreWebView2NavigationCompletedEventArgs args)
        {
            try
            {
                // TabViewList is checked for null and for being empty here before any tab is
                // looked at.
                if (args.IsSuccess == false && NetworkCheck() == false && args.WebErrorStatus == CoreWebView2WebErrorStatus.Disconnected && TabViewList != null && TabViewList.Count > 0)
                {
                    foreach (TabViewModel tabViewModel in TabViewList)
                    {
                        var firstGrid = tabViewModel.DataContent as Grid;
                        var vmgridChild = firstGrid.Children;
                        var firstWebView2 = vmgridChild.FirstOrDefault() as WebView2;
                        // Tabs whose web view has not finished core initialisation give a null
                        // source and never match. Every tab showing the same source as the sender
                        // is updated, and each one stores its own LastSavedUrl.
                        if (sender.Source == firstWebView2.CoreWebView2?.Source)
                        {
                            tabViewModel.LastSavedUrl = firstWebView2.CoreWebView2.Source;
                            // LastSavedUrl is stored before navigating away, because after the
                            // offline page loads the sender's Source no longer holds the failed
                            // address.
                            sender.Navigate(NoNetworkString);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(CoreWebView2_NavigationCompleted Method: " + ex.Message);
            }
        }

        private void CoreWebView2_NavigationCompletedHiddenTab(CoreWebView2 sender, CoreWebView2NavigationCompletedEventArgs args)
        {

        }
        public Tuple<string, string, string> UrlSeperation(string Url)
        {
            try
            {
                Uri uri = new Uri(Url);
                string scheme = uri.Scheme;
                string host = uri.Host;
                // Because empty entries are removed, doubled or trailing slashes do not shift
                // segment positions. For example, /a//b/ still gives "a" then "b".
                string[] parts = uri.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                string subdomain = "";
                string thirdpart = "";
                string fourthpart = "";
                int partIndex = 0;
                // Only indexes 0 to 2 are kept. Any deeper segments are counted but ignored.
                foreach (var s in parts)
                {
                    if (partIndex == 0)
                    {
                        if (s.Length > 0)
                            subdomain = s;
                    }
                    if (partIndex == 1)
                    {
                        if (s.Length > 0)
                            thirdpart = s;
                    }
                    if (partIndex == 2)
                    {
                        if (s.Length > 0)
                            fourthpart = s;
                    }
                    partIndex++;
                }
                return Tuple.Create(subdomain, thirdpart, fourthpart);
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(UrlSeperation Method: " + ex.Message);
                return Tuple.Create("", "", "");
            }
        }
        /// <summary>
        /// Decides whether a URL can be served by an open tab and, if so, selects it. It scans
        /// TabViewList in order. A tab whose first three path segments equal the URL's wins. For a
        /// URL whose first segment contains "home", the first initialised tab that does not match
        /// is renavigated to the URL instead. Returns false when neither case applies.
        /// </summary>
        public bool AlreadyOpenedTabChecking(string Url)
        {
            try
            {
                var UrlData = UrlSeperation(Url);
                string SubDomain = UrlData.Item1;
                string thirdpart = UrlData.Item2;
                string fourthpart = UrlData.Item3;
                // Side effect on every call, even when false is returned: the add button is
                // disabled for URLs whose second segment is "new" and enabled otherwise.
                if (thirdpart == "new")
                {
                    IsAddButtonEnable = false;
                }
                else
                {
                    IsAddButtonEnable = true;
                }
                int tabIndex = 0;
                foreach (var TabViewModel in TabViewList)
                {
                    var firstGrid = TabViewModel.DataContent as Grid;
                    var vmgridChild = firstGrid.Children;
                    var firstWebView2 = vmgridChild.FirstOrDefault() as WebView2;
                    // Tabs whose web view has not finished core initialisation are skipped, but
                    // tabIndex still advances so TabSelectedIndex stays aligned with TabViewList
                    // positions.
                    if (firstWebView2 != null && firstWebView2.CoreWebView2 != null)
                    {
                        var compairingUrlData = UrlSeperation(firstWebView2.CoreWebView2.Source);
                        // All three segments must match. For example, /editor/42/slides matches an
                        // open /editor/42/slides, but it does not match /editor/42.
                        if (SubDomain == compairingUrlData.Item1 && thirdpart == compairingUrlData.Item2 && fourthpart == compairingUrlData.Item3)
                        {
                            // Every tab is deselected before the match is selected, so exactly one
                            // tab ends up selected.
                            foreach (var tab in TabViewList)
                            {
                                tab.IsSelected = false;
                            }
                            TabViewModel.IsSelected = true;
                            TabSelectedIndex = tabIndex;
                            return true;
                        }
                        else if (SubDomain.Contains("home"))
                        {
                            foreach (var tab in TabViewList)
                            {
                                tab.IsSelected = false;
                            }
                            TabViewModel.IsSelected = true;
                            firstWebView2.CoreWebView2.Navigate(Url);
                            TabSelectedIndex = tabIndex;
                            return true;
                        }
                    }
                    tabIndex++;
                }
                // False also results when no tab has an initialised web view, since every tab is
                // then skipped.
                return false;
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(AlreadyOpenedTabChecking Method: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The event is always marked handled, so WebView2 never opens its own window. Window names
        /// containing "show_new_window_" open themed child windows, other "show_" names become tabs,
        /// and anything else goes to the system browser.
        /// </summary>
        private void CoreWebView2_NewWindowRequested(CoreWebView2 sender, CoreWebView2NewWindowRequestedEventArgs args)
        {
            // The selection fields are cleared first, so a request that opens no child window
            // cannot leave values from the previous request behind.
            try
            {
                IsNewWindowRequest = true;
                selectedMultiWindow = "";
                selectedVersionId = "";
                // Set before any branch can throw, so a failure below still stops WebView2 from
                // opening its own popup.
                args.Handled = true;
                // This test must come before the "show_" test, because any name containing
                // "show_new_window_" also contains "show_".
                if (args.Name.Contains("show_new_window_"))
                {
                    // Each selected tab keeps at most one authentication window. The first request
                    // creates it, and later requests retarget its web view and bring it to front.
                    if (args.Name.Contains("TwitterAuthentication"))
                    {
                        selectedMultiWindow = "TwitterAuthentication";
                        foreach (var tabModel in this.TabViewList)
                        {
                            // The loop acts only on selected tabs, so a request made while no tab
                            // is selected opens nothing.
                            if (tabModel != null && tabModel.IsSelected && tabModel.TwitterWindowList.Count == 0)
                            {
                                Window window = new Window();
                                window.Title = "Evdeza Show";
                                window.AppWindow.SetIcon("Assets//appicon.ico");
                                TwitterWindow twitterWindow = new TwitterWindow();
                                twitterWindow.ChildUrl = args.Uri.ToString();
                                // The child id comes from GenerateRandomId(5) converted to an int.
                                // A result that is not numeric would throw here and be logged.
                                twitterWindow.ChildWindowId = Convert.ToInt32(GenerateRandomId(5));
                                twitterWindow.ParentWindowId = tabModel.TabId;
                                twitterWindow.ParentWindow = this.MainWindow_VM.MainWindow_cs;
                                twitterWindow.CurrentWindow = window;
                                // The record is added before the frame is navigated, the same
                                // order MoveTabToNewWindow relies on for the page to find its
                                // window data.
                                tabModel.TwitterWindowList.Add(twitterWindow);
                                Frame childFrame = new Frame();
                                childFrame.Navigate(typeof(AppWindowPage), this);
                                window.Content = childFrame;
                                window.Activate();
                                window.ExtendsContentIntoTitleBar = true;
                                window.SetTitleBar(null);
                                // The theme is read from the "SelectedThemes" local setting, with
                                // "" as the default. ThemeHeader changes nothing unless the value
                                // is "Light" or "Dark".
                                string Mode = Convert.ToString(ShowCommonUtil.GetValueFromLocalSettings("SelectedThemes", null, ""));
                                ThemeHeader(Mode, window);
                                window.AppWindow.Show();
                            }
                            else if (tabModel != null && tabModel.IsSelected && tabModel.TwitterWindowList.Count > 0)
                            {
                                // Only the first stored window is reused. A null CurrentWindow
                                // means nothing is retargeted or activated.
                                var twitterWindow = tabModel.TwitterWindowList.FirstOrDefault().CurrentWindow;
                                if (twitterWindow != null)
                                {
                                    var childFrame = twitterWindow.Content as Frame;
                                    if (childFrame != null && childFrame.Content != null)
                                    {
                                        var appWindowFrame = childFrame.Content as AppWindowPage;
                                        // Setting Source on the existing page's WebView2 loads the
                                        // new address in place instead of opening a second window.
                                        appWindowFrame.appWindowViewModel.WebView2.Source = new Uri(args.Uri.ToString());
                                    }
                                    twitterWindow.Activate();
                                }
                            }
                        }
                        // Returning here keeps authentication requests out of the URL parsing
                        // below.
                        return;
                    }

                    // Splits the popup URL into five parts. Only the second part, the resource id
                    // and the version id are used below.
                    var Url = StaticStrings.MultiWindowUrlSeperation(args.Uri.ToString());
                    var subdomain = Url.Item1;
                    var ThirdPart = Url.Item2;
                    var ResId = Url.Item3;
                    var RelatedResId = Url.Item4;
                    var versionId = Url.Item5;
                    // Dual-screen slideshows follow the same one-window-per-selected-tab rule as
                    // authentication, but are stored in PresentationWindowList.
                    if (ThirdPart.Contains("dualScreenSlideshow"))
                    {
                        selectedMultiWindow = "dualScreenSlideshow";
                        foreach (var tabModel in this.TabViewList)
                        {
                            if (tabModel != null && tabModel.IsSelected && tabModel.PresentationWindowList.Count == 0)
                            {
                                Window window = new Window();
                                window.Title = "Evdeza Show";
                                window.AppWindow.SetIcon("Assets//appicon.ico");
                                PresentationWindow presentationWindow = new PresentationWindow();
                                presentationWindow.ChildUrl = args.Uri.ToString();
                                presentationWindow.ChildWindowId = Convert.ToInt32(GenerateRandomId(5));
                                presentationWindow.ParentWindowId = tabModel.TabId;
                                presentationWindow.ParentWindow = this.MainWindow_VM.MainWindow_cs;
                                presentationWindow.CurrentWindow = window;
                                tabModel.PresentationWindowList.Add(presentationWindow);
                                Frame childFrame = new Frame();
                                childFrame.Navigate(typeof(AppWindowPage), this);
                                window.Content = childFrame;
                                window.Activate();
                                window.ExtendsContentIntoTitleBar = true;
                                window.SetTitleBar(null);
                                string Mode = Convert.ToString(ShowCommonUtil.GetValueFromLocalSettings("SelectedThemes", null, ""));
                                ThemeHeader(Mode, window);
                                window.AppWindow.Show();
                            }
                            else if (tabModel != null && tabModel.IsSelected && tabModel.PresentationWindowList.Count > 0)
                            {
                                var presentationWindow = tabModel.PresentationWindowList.FirstOrDefault().CurrentWindow;
                                if (presentationWindow != null)
                                {
                                    var childFrame = presentationWindow.Content as Frame;
                                    if (childFrame != null && childFrame.Content != null)
                                    {
                                        var appWindowFrame = childFrame.Content as AppWindowPage;
                                        appWindowFrame.appWindowViewModel.WebView2.Source = new Uri(args.Uri.ToString());
                                    }
                                    presentationWindow.Activate();
                                }
                            }
                        }
                        return;
                    }
                    // A request whose second part matches neither slideshow nor preview opens
                    // nothing.
                    if (ThirdPart.Contains("preview"))
                    {
                        selectedMultiWindow = "preview";
                        // selectedVersionId is set before any window is built, so the page created
                        // below can tell which version it serves.
                        selectedVersionId = versionId;
                        foreach (var tabModel in TabViewList)
                        {
                            // Preview windows are kept one per version per selected tab. A tab
                            // with no version windows yet goes to the creation branch further
                            // down.
                            if (tabModel != null && tabModel.IsSelected && tabModel.VersionWindowList != null && tabModel.VersionWindowList.Count > 0)
                            {
                                // A version that already has a window is retargeted and activated.
                                // A new version gets its own window, so different versions can be
                                // open side by side.
                                if (tabModel.VersionWindowList.Any(x => x.VersionID == selectedVersionId))
                                {
                                    var versionwindowpreview = tabModel.VersionWindowList.Where(x => x.VersionID == selectedVersionId).FirstOrDefault();
                                    if (versionwindowpreview != null && versionwindowpreview.VersionID == versionId)
                                    {
                                        var versionWindow = versionwindowpreview.CurrentWindow;
                                        if (versionWindow != null)
                                        {
                                            var childFrame = versionWindow.Content as Frame;
                                            if (childFrame != null && childFrame.Content != null)
                                            {
                                                var appWindowFrame = childFrame.Content as AppWindowPage;
                                                appWindowFrame.appWindowViewModel.WebView2.Source = new Uri(args.Uri.ToString());
                                            }
                                            versionWindow.Activate();
                                        }
                                    }
                                }
                                else
                                {
                                    // The new record keeps both the version id and the resource
                                    // id, so later requests for the same version find this window.
                                    Window window = new Window();
                                    window.Title = "Evdeza Show";
                                    window.AppWindow.SetIcon("Assets//appicon.ico");
                                    VersionWindow versionWindow = new VersionWindow();
                                    versionWindow.VersionID = versionId;
                                    versionWindow.ChildWindowId = Convert.ToInt32(GenerateRandomId(5));
                                    versionWindow.ParentWindowId = tabModel.TabId;
                                    versionWindow.ChildUrl = args.Uri.ToString();
                                    versionWindow.ResID = ResId;
                                    versionWindow.ParentWindow = this.MainWindow_VM.MainWindow_cs;
                                    versionWindow.CurrentWindow = window;
                                    tabModel.VersionWindowList.Add(versionWindow);
                                    Frame childFrame = new Frame();
                                    childFrame.Navigate(typeof(AppWindowPage), this);
                                    window.Content = childFrame;
                                    window.Activate();
                                    window.ExtendsContentIntoTitleBar = true;
                                    window.SetTitleBar(null);
                                    string Mode = Convert.ToString(ShowCommonUtil.GetValueFromLocalSettings("SelectedThemes", null, ""));
                                    ThemeHeader(Mode, window);
                                    window.AppWindow.Show();
                                }
                            }
                            else if (tabModel != null && tabModel.IsSelected)
                            {
                                // Same creation steps as above, used when the selected tab has no
                                // version windows yet.
                                Window window = new Window();
                                window.Title = "Evdeza Show";
                                window.AppWindow.SetIcon("Assets//appicon.ico");
                                VersionWindow versionWindow = new VersionWindow();
                                versionWindow.VersionID = versionId;
                                versionWindow.ChildWindowId = Convert.ToInt32(GenerateRandomId(5));
                                versionWindow.ParentWindowId = tabModel.TabId;
                                versionWindow.ChildUrl = args.Uri.ToString();
                                versionWindow.ResID = ResId;
                                versionWindow.ParentWindow = this.MainWindow_VM.MainWindow_cs;
                                versionWindow.CurrentWindow = window;
                                tabModel.VersionWindowList.Add(versionWindow);
                                Frame childFrame = new Frame();
                                childFrame.Navigate(typeof(AppWindowPage), this);
                                window.Content = childFrame;
                                window.Activate();
                                window.ExtendsContentIntoTitleBar = true;
                                window.SetTitleBar(null);
                                string Mode = Convert.ToString(ShowCommonUtil.GetValueFromLocalSettings("SelectedThemes", null, ""));
                                ThemeHeader(Mode, window);
                                window.AppWindow.Show();
                            }
                        }
                    }
                }
                else if (args.Name.Contains("show_"))
                {
                    var deferral = args.GetDeferral();
                    // The requested address is stored in primaryUrl before the tab is created, so
                    // tab creation can read it.
                    primaryUrl = args.Uri;
                    NewTabCreationFromWebViewCall(args.Uri);
                    deferral.Complete();
                }
                else
                {
                    // Names without the "show_" prefix never open inside the app. They are handed
                    // to the system's default browser.
                    LaunchUriInDefaultBrowser(args.Uri);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(CoreWebView2_NewWindowRequested Method: " + ex.Message);
            }
        }
        /// <summary>
        /// Opens the selected tab's page in a window of its own, built as the presenter window is,
        /// and closes the tab here. The home tab stays.
        /// </summary>
        public void MoveTabToNewWindow()
        {
            try
            {
                // Index 0 is the home tab, so it is never moved. With nothing selected, the method
                // does nothing.
                var tabModel = TabViewList.FirstOrDefault(x => x.IsSelected);
                if (tabModel == null || TabViewList.IndexOf(tabModel) == 0)
                    return;
                // The live page address is preferred. If the tab's web view has not initialised,
                // the tab's stored Url is used instead.
                var webView = (tabModel.DataContent as Grid)?.Children.FirstOrDefault() as WebView2;
                Window window = new Window();
                window.Title = "Evdeza Show";
                window.AppWindow.SetIcon("Assets//appicon.ico");
                // AppWindowPage loads the selected tab's first presentation window.
                tabModel.PresentationWindowList.Insert(0, new PresentationWindow
                {
                    ChildUrl = webView?.CoreWebView2?.Source ?? tabModel.Url,
                    ChildWindowId = Convert.ToInt32(GenerateRandomId(5)),
                    ParentWindowId = tabModel.TabId,
                    ParentWindow = this.MainWindow_VM.MainWindow_cs,
                    CurrentWindow = window,
                });
                // Set the same way as for a dual-screen request, so the page builds this window
                // from the presentation record just inserted.
                selectedMultiWindow = "dualScreenSlideshow";
                Frame childFrame = new Frame();
                childFrame.Navigate(typeof(AppWindowPage), this);
                window.Content = childFrame;
                window.Activate();
                // The new window leaves the tab's list first, so closing the tab leaves it open.
                tabModel.PresentationWindowList.RemoveAt(0);
                TabCloseRequest(tabModel);
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(MoveTabToNewWindow Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Colours the title bar and caption buttons of a child window for the "Light" or "Dark"
        /// mode. Any other value, including the empty default, leaves the system colours in place.
        /// </summary>
        public void ThemeHeader(string Mode, Window window)
        {
            try
            {
                Windows.UI.Color BackgroundColor_Light = ColorHelper.ToColor("#E4E4E4");
                Windows.UI.Color ForegroundColor_Light = ColorHelper.ToColor("#454545");
                Windows.UI.Color ButtonHoverColor_Light = ColorHelper.ToColor("#F2F2F2");
                Windows.UI.Color ButtonPressedBackgroundColor_Light = ColorHelper.ToColor("#FFFFFF");
                Windows.UI.Color ButtonPressedForegroundColor_Light = ColorHelper.ToColor("#111111");
                Windows.UI.Color BackgroundColor_Dark = ColorHelper.ToColor("#202020");
                Windows.UI.Color ForegroundColor_Dark = ColorHelper.ToColor("#EFEFEF");
                Windows.UI.Color ButtonHoverColor_Dark = ColorHelper.ToColor("#30323A");
                Windows.UI.Color ButtonPressedBackgroundColor_Dark = ColorHelper.ToColor("#414450");
                Windows.UI.Color ButtonPressedForegroundColor_Dark = ColorHelper.ToColor("#FFFFFF");

                // Inactive colours reuse the normal background and foreground, so the title bar
                // looks the same whether or not the window has focus.
                if (Mode == "Light")
                {
                    window.AppWindow.TitleBar.BackgroundColor = BackgroundColor_Light;
                    window.AppWindow.TitleBar.ButtonBackgroundColor = BackgroundColor_Light;
                    window.AppWindow.TitleBar.ButtonForegroundColor = ForegroundColor_Light;
                    window.AppWindow.TitleBar.ButtonHoverBackgroundColor = ButtonHoverColor_Light;
                    window.AppWindow.TitleBar.ButtonPressedBackgroundColor = ButtonPressedBackgroundColor_Light;
                    window.AppWindow.TitleBar.ButtonPressedForegroundColor = ButtonPressedForegroundColor_Light;
                    window.AppWindow.TitleBar.ButtonInactiveBackgroundColor = BackgroundColor_Light;
                    window.AppWindow.TitleBar.ButtonInactiveForegroundColor = ForegroundColor_Light;
                    window.AppWindow.TitleBar.InactiveBackgroundColor = BackgroundColor_Light;
                    window.AppWindow.TitleBar.ButtonHoverForegroundColor = ForegroundColor_Light;

                }
                else if (Mode == "Dark")
                {
                    window.AppWindow.TitleBar.BackgroundColor = BackgroundColor_Dark;
                    window.AppWindow.TitleBar.ButtonBackgroundColor = BackgroundColor_Dark;
                    window.AppWindow.TitleBar.ButtonForegroundColor = ForegroundColor_Dark;
                    window.AppWindow.TitleBar.ButtonHoverBackgroundColor = ButtonHoverColor_Dark;
                    window.AppWindow.TitleBar.ButtonPressedBackgroundColor = ButtonPressedBackgroundColor_Dark;
                    window.AppWindow.TitleBar.ButtonPressedForegroundColor = ButtonPressedForegroundColor_Dark;
                    window.AppWindow.TitleBar.ButtonHoverForegroundColor = ForegroundColor_Dark;
                    window.AppWindow.TitleBar.ButtonInactiveBackgroundColor = BackgroundColor_Dark;
                    window.AppWindow.TitleBar.InactiveBackgroundColor = BackgroundColor_Dark;
                    window.AppWindow.TitleBar.ButtonInactiveForegroundColor = ForegroundColor_Dark;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(ThemeHeader Method: " + ex.Message);
            }
        }
    }
}
