/*
 * Hosts the app's tabbed browser inside the main window: each entry of ViewModel.TabViewList
 * carries a Grid whose first child is a WebView2, and the page talks to the loaded web pages by
 * posting JSON messages whose "operation" field names the action. OnNavigatedTo must run first,
 * since it receives the MainWindow_VM that nearly every handler reaches through and wires the
 * window's size, close and activation events. Closing the window asks for confirmation, saves each
 * tab's current URL to local settings under "url_list", closes every WebView2 and exits the
 * application. The rest keeps header widths, title-bar colours, the update popup and menu commands
 * in step with the view model, mostly by passing work on to it.
 */
using Microsoft.UI.Xaml.Controls;
using ShowWinUI.CustomControls;
using ShowWinUI.Model;
using ShowWinUI.Util;
using ShowWinUI.ViewModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Windows.ApplicationModel;
using Windows.Data.Json;
using Windows.Foundation;
using Windows.Graphics.Display;
using Windows.Services.Store;
using Windows.Storage;
using Windows.System;
using Windows.UI.ViewManagement;
using ShowWinUI.Utils;
using Windows.UI.Popups;
using Evdeza.Logging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Navigation;
using System.Runtime.InteropServices;
using Type = System.Type;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;

namespace ShowWinUI.View
{
    public sealed partial class HomeView : Page
    {
        /// <summary>
        /// Dispatcher queue of the thread that constructs the page, captured once in the
        /// constructor.
        /// </summary>
        private readonly Microsoft.UI.Dispatching.DispatcherQueue _dispatcher;
        /// <summary>
        /// One logger shared by every instance; each handler below catches its own exceptions and
        /// reports them here instead of letting them reach the XAML event source.
        /// </summary>
        private static readonly Evdeza.Logging.Logger.ILogger Logger = Evdeza.Logging.LogManager.GetLogger();

        private DispatcherTimer updateTimer;
        /// <summary>
        /// Wraps the public viewModel field, so both names refer to the same object.
        /// </summary>
        public HomeViewModel ViewModel
        {
            get { return viewModel; }
            set { viewModel = value; }
        }
        /// <summary>
        /// Points at the nmLoginPageFrame element from the XAML; it is assigned in the constructor
        /// after InitializeComponent has created that element.
        /// </summary>
        public Frame LoginFrame { get; set; }

        public double CloseButtonWidth;



        /// <summary>
        /// InitializeComponent must come first, because it creates nmLoginPageFrame and the other
        /// named elements. DataContext is set once, here, so a later assignment to ViewModel does
        /// not change what DataContext-based bindings see.
        /// </summary>
        public HomeView()
        {
            this.InitializeComponent();
            this.DataContext = ViewModel;

            _dispatcher = Microsoft.UI.Dispatching.DispatcherQueue.GetForCurrentThread();

            LoginFrame = nmLoginPageFrame;
        }

        /// <summary>
        /// Hides the hamburger button's flyout whenever an accelerator key event reaches this
        /// handler; a missing flyout throws and is only logged.
        /// </summary>
        private void AccelertorKeyActivedHandle(Windows.UI.Core.CoreDispatcher sender, Windows.UI.Core.AcceleratorKeyEventArgs args)
        {
            try
            {
                nmHamburgButton.Flyout.Hide();
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in AccelertorKeyActivedHandle(HomeView.Cs: " + ex.Message);
            }
        }

        /// <summary>
        /// Created with the page, so ViewModel is never null during construction; its MainWindow_VM
        /// stays unset until OnNavigatedTo.
        /// </summary>
        public HomeViewModel viewModel = new HomeViewModel();
        /// <summary>
        /// Starting width of the right-hand header area, used in the tab-area width calculation
        /// until AddButton_SizeChanged reports the button's real width.
        /// </summary>
        public double rightSideHeaderWidth = 44.8f;
        /// <summary>
        /// Width of the left header content; it stays 0 until LeftContentPresenter_Loaded measures
        /// it, so earlier width calculations leave that area out.
        /// </summary>
        public double leftSideHeaderWidth { get; set; }

        /// <summary>
        /// Paints the window's title bar and its caption buttons for "Light" or "Dark". Any other
        /// value, including an empty string when no theme has been saved, changes nothing. Requires
        /// ViewModel.MainWindow_VM to be set, otherwise the access throws and is logged.
        /// </summary>
        public void ThemeHeader(string Mode)
        {
            try
            {
                // Colours are given as hex strings and turned into Color values by
                // ColorHelper.ToColor; the light and dark sets mirror each other field for field.
                var lightThemeColor = ColorHelper.ToColor("#E4E4E4");
                var lightThemeIconColor = ColorHelper.ToColor("#454545");
                var lightThemeHoverColor = ColorHelper.ToColor("#F2F2F2");
                var lightPressColor = ColorHelper.ToColor("#FFFFFF");
                var lightForeground = ColorHelper.ToColor("#111111");

                var darkThemeColor = ColorHelper.ToColor("#202020");
                var darkThemeIconColor = ColorHelper.ToColor("#EFEFEF");
                var darkThemeHoverColor = ColorHelper.ToColor("#30323A");
                var darkPressColor = ColorHelper.ToColor("#414450");
                var darkForeground = ColorHelper.ToColor("#FFFFFF");

                // Each mode has its own press colours.
                if (Mode == "Light")
                {
                    ViewModel.MainWindow_VM.MainAppWindow.TitleBar.BackgroundColor = lightThemeColor;
                    ViewModel.MainWindow_VM.MainAppWindow.TitleBar.ButtonBackgroundColor = lightThemeColor;
                    ViewModel.MainWindow_VM.MainAppWindow.TitleBar.ButtonForegroundColor = lightThemeIconColor;
                    ViewModel.MainWindow_VM.MainAppWindow.TitleBar.ButtonHoverBackgroundColor = lightThemeHoverColor;
                    ViewModel.MainWindow_VM.MainAppWindow.TitleBar.ButtonPressedBackgroundColor = lightPressColor;
                    ViewModel.MainWindow_VM.MainAppWindow.TitleBar.ButtonPressedForegroundColor = lightForeground;
                    ViewModel.MainWindow_VM.MainAppWindow.TitleBar.ButtonInactiveBackgroundColor = lightThemeColor;
                    ViewModel.MainWindow_VM.MainAppWindow.TitleBar.ButtonInactiveForegroundColor = lightThemeIconColor;
                    ViewModel.MainWindow_VM.MainAppWindow.TitleBar.InactiveBackgroundColor = lightThemeColor;
                    ViewModel.MainWindow_VM.MainAppWindow.TitleBar.ButtonHoverForegroundColor = lightThemeIconColor;
                }
                else if (Mode == "Dark")
                {
                    ViewModel.MainWindow_VM.MainAppWindow.TitleBar.BackgroundColor = darkThemeColor;
                    ViewModel.MainWindow_VM.MainAppWindow.TitleBar.ButtonBackgroundColor = darkThemeColor;
                    ViewModel.MainWindow_VM.MainAppWindow.TitleBar.ButtonForegroundColor = darkThemeIconColor;
                    ViewModel.MainWindow_VM.MainAppWindow.TitleBar.ButtonHoverBackgroundColor = darkThemeHoverColor;
                    ViewModel.MainWindow_VM.MainAppWindow.TitleBar.ButtonPressedBackgroundColor = darkPressColor;
                    ViewModel.MainWindow_VM.MainAppWindow.TitleBar.ButtonPressedForegroundColor = darkForeground;
                    ViewModel.MainWindow_VM.MainAppWindow.TitleBar.ButtonHoverForegroundColor = darkThemeIconColor;
                    ViewModel.MainWindow_VM.MainAppWindow.TitleBar.ButtonInactiveBackgroundColor = darkThemeColor;
                    ViewModel.MainWindow_VM.MainAppWindow.TitleBar.InactiveBackgroundColor = darkThemeColor;
                    ViewModel.MainWindow_VM.MainAppWindow.TitleBar.ButtonInactiveForegroundColor = darkThemeIconColor;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(ThemeHeader Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs when the frame navigates here and does the page's real setup. The order matters:
        /// the navigation parameter must be stored before any line that reaches MainWindow_VM, and
        /// an exception at any step skips all the steps after it.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            try
            {
                base.OnNavigatedTo(e);
                // The navigation parameter must be a MainWindow_VM; anything else makes the cast
                // throw, and none of the window events below get subscribed.
                ViewModel.MainWindow_VM = (MainWindow_VM)e.Parameter;

                // Subscribes to AppWindow.Changed so that moves and resizes recompute the tab-area
                // width.
                CurrentWindowSize();

                ViewModel.MainWindow_VM.MainWindow_cs.SizeChanged += Window_SizeChanged;

                // Reads the last saved theme name from local settings under "SelectedThemes";
                // RootGrid_ActualThemeChanged writes the same key.
                ViewModel.SavedTheme = Convert.ToString(ShowCommonUtil.GetValueFromLocalSettings("SelectedThemes", null, ""));
                ThemeHeader(ViewModel.SavedTheme);

                ViewModel.HomePageTabListLoad();

                // The windowId argument is passed along, but the method works on
                // ViewModel.MainWindow_VM.MainAppWindow.
                OpenAppInFullScreen(ViewModel.MainWindow_VM.WindowId);

                // From here on, every close request for the window goes through
                // MainAppWindow_Closing, including the one posted by nmCloseWindow_Click.
                ViewModel.MainWindow_VM.MainAppWindow.Closing += MainAppWindow_Closing;

                // Gives the view model a reference back to this page.
                ViewModel.HomeViewClass = this;
                ViewModel.MainWindow_VM.MainWindow_cs.Activated += MainWindow_Activated;

            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(OnNavigatedTo Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Forwards window focus changes to the selected tab's page as
        /// {"operation":"AppFocussed","data":state}, where state is CodeActivated, PointerActivated
        /// or Deactivated. Only tabs marked IsSelected whose WebView2 already has a CoreWebView2
        /// get the message.
        /// </summary>
        private void MainWindow_Activated(object sender, WindowActivatedEventArgs e)
        {
            try
            {
                // If the activation state matches none of the three cases, the message goes out
                // with no "data" field.
                var jsonObject = new JsonObject();

                jsonObject["operation"] = JsonValue.CreateStringValue("AppFocussed");

                if (e.WindowActivationState == WindowActivationState.CodeActivated)
                {
                    jsonObject["data"] = JsonValue.CreateStringValue("CodeActivated");
                }

                else if (e.WindowActivationState == WindowActivationState.PointerActivated)
                {
                    jsonObject["data"] = JsonValue.CreateStringValue("PointerActivated");
                }

                else if (e.WindowActivationState == WindowActivationState.Deactivated)
                {
                    jsonObject["data"] = JsonValue.CreateStringValue("Deactivated");
                }

                // Each tab's DataContent is expected to be a Grid whose first child is a WebView2;
                // any other shape throws here, the exception is logged and the remaining tabs are
                // skipped.
                foreach (TabViewModel tabView in ViewModel.TabViewList)
                {
                    if (tabView.IsSelected)
                    {
                        var browser = (tabView.DataContent as Grid).Children.FirstOrDefault() as WebView2;
                        if (browser.CoreWebView2 != null)
                        {
                            browser.CoreWebView2.PostWebMessageAsJson(jsonObject.ToString());
                        }
                    }
                }
            }
            catch (Exception ep)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(MainWindow_Activated Method: " + ep.Message);
            }
        }

        /// <summary>
        /// Maximizes the main window when its presenter is an OverlappedPresenter; with any other
        /// presenter kind nothing happens.
        /// </summary>
        public void OpenAppInFullScreen(Microsoft.UI.WindowId windowId)
        {
            try
            {
                var presenter = ViewModel.MainWindow_VM.MainAppWindow.Presenter as Microsoft.UI.Windowing.OverlappedPresenter;
                if (presenter != null)
                {
                    presenter.Maximize();
                }
            }
            catch(Exception epf)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(OpenAppInFullScreen Method: " + epf.Message);
            }
        }

        /// <summary>
        /// Decides whether the window may close. The handler is async void, so the windowing code
        /// reads args.Cancel when the handler reaches its first await; Cancel is therefore set to
        /// true before the dialog is awaited, and the window is ended afterwards by calling
        /// Application.Current.Exit.
        /// </summary>
        private async void MainAppWindow_Closing(Microsoft.UI.Windowing.AppWindow sender, Microsoft.UI.Windowing.AppWindowClosingEventArgs args)
        {
            try
            {

                // When the package's install folder does not exist, the app exits at once, with no
                // prompt and without saving any tabs.
                if (Directory.Exists(Package.Current.InstalledLocation.Path) == false)
                {
                    args.Cancel = false;
                    Microsoft.UI.Xaml.Application.Current.Exit();
                }
                else
                {
                    // With a null or empty tab list neither branch runs, args.Cancel keeps its
                    // default of false, and the window closes without a prompt.
                    if (this.ViewModel.TabViewList != null && this.ViewModel.TabViewList.Count > 0)
                    {
                        // Keeps the window open while the confirmation dialog is shown; this has
                        // to happen before the await on ShowAsync below.
                        args.Cancel = true;

                        // The dialog needs the page's XamlRoot to appear in this window, and it
                        // takes the app-wide "nmContentDialogStyle" resource.
                        ContentDialog dialog = new ContentDialog();
                        dialog.Title = "Confirm Exit";
                        dialog.Content = "Do you really want to close Evdeza Show?";
                        dialog.PrimaryButtonText = "Yes";
                        dialog.CloseButtonText = "No";
                        dialog.CornerRadius = new CornerRadius(4);
                        dialog.Width = 300;
                        dialog.Height = 100;
                        dialog.DefaultButton = Microsoft.UI.Xaml.Controls.ContentDialogButton.Primary;
                        dialog.Style = (Microsoft.UI.Xaml.Style)Application.Current.Resources["nmContentDialogStyle"];
                        dialog.XamlRoot = Content.XamlRoot;

                        // Any ShowAsync result other than Primary (the "Yes" button) leaves the
                        // window open.
                        var res = await dialog.ShowAsync();
                        dialog.SetValue(Microsoft.UI.Xaml.Automation.AutomationProperties.AutomationIdProperty, "auAppClosePopUp");

                        // On "Yes", each tab first goes through closeMultiWindow_child, then the
                        // URLs are saved, then the browsers are closed and the app exits, in that
                        // order.
                        if (res == ContentDialogResult.Primary)
                        {
                            // kill all the browser tasks!
                            foreach (var tabView in ViewModel.TabViewList)
                            {
                                ViewModel.closeMultiWindow_child(tabView);
                            }

                            // Holds the same list object as TabViewList, not a copy.
                            var getTabViewList = ViewModel.TabViewList;

                            // When the user is logging out, or no tabs remain, the else branch
                            // clears "url_list" so the next start restores nothing.
                            if (getTabViewList.Count > 0 && getTabViewList != null && !ViewModel.IsLogOut)
                            {
                                // saving Urls in local Storage
                                JsonObject urlObject = new JsonObject();
                                var urlList = new List<String>();
                                var addingUrlList = new List<object>();

                                // User identifier read from local settings; it is written into
                                // each saved tab entry and decides below whether the list is kept
                                // at all.
                                var id = Convert.ToString(ShowCommonUtil.GetValueFromLocalSettings("Zuid", null, ""));
                                foreach (var tabViewModel in getTabViewList)
                                {
                                    // A tab never shown has no CoreWebView2 yet; its Url is saved.
                                    var browser = (tabViewModel.DataContent as Grid).Children.FirstOrDefault() as WebView2;

                                    // Uses the address currently loaded in the WebView2 when one
                                    // exists, otherwise the tab model's Url.
                                    var currentUrl = browser?.CoreWebView2?.Source ?? tabViewModel.Url;

                                    // A page whose address contains "nonetwork" is saved under the
                                    // tab's LastSavedUrl instead, so the offline page's address is
                                    // never stored.
                                    if (currentUrl.Contains("nonetwork"))
                                    {
                                        currentUrl = tabViewModel.LastSavedUrl;
                                    }

                                    // Each tab becomes a LastSavedTabViewList holding its URL,
                                    // whether it was the selected tab, and the user id, serialized
                                    // to a JSON string.
                                    var jsonData = JsonConvert.SerializeObject(new LastSavedTabViewList()
                                    {
                                        Url = currentUrl,
                                        IsOpened = tabViewModel.IsSelected,
                                        Zuid = id,
                                    });
                                    urlList.Add(jsonData);
                                }

                                // Parsing each string back into an object lets the whole list be
                                // written below as a single JSON array of objects rather than an
                                // array of strings; for example, two tabs give an array of two
                                // objects.
                                foreach (var tabJson in urlList)
                                {
                                    var tabEntry = JsonConvert.DeserializeObject(tabJson);
                                    addingUrlList.Add(tabEntry);
                                }

                                // Stays empty unless a user id is known, so a missing id clears
                                // the saved list.
                                string newIntegratedUrl = "";

                                // The literal text "null" counts as no user id, the same as null
                                // or empty.
                                if (!string.IsNullOrEmpty(id) && id != "null")
                                {
                                    newIntegratedUrl = JsonConvert.SerializeObject(addingUrlList);

                                    ShowCommonUtil.SetValueToLocalSettings("url_list", newIntegratedUrl, "");
                                }
                                else
                                {
                                    // With no usable user id the empty string is stored, so
                                    // nothing is restored on the next start.
                                    ShowCommonUtil.SetValueToLocalSettings("url_list", newIntegratedUrl, "");
                                }
                            }
                            else
                            {
                                //If Not any previous URL removing the current list as well
                                ShowCommonUtil.SetValueToLocalSettings("url_list", "", "");
                            }

                            //kill show exe
                            foreach (var tabView in ViewModel.TabViewList)
                            {
                                // Closes each tab's WebView2, if it has one, once the URLs above
                                // have been read from them.
                                var tabGrid = tabView.DataContent as Grid;
                                var tabBrowser = tabGrid.Children.FirstOrDefault() as WebView2;
                                tabBrowser?.Close();
                            }

                            // The login page's WebView2 is closed as well when a login page
                            // exists.
                            if (ViewModel.LoginPage != null)
                            {
                                ViewModel.LoginPage.nmWebview2.Close();
                            }
                            if (ViewModel.MainWindow_VM != null)
                            {
                                // Unsubscribes the size handler that CurrentWindowSize added, so
                                // it stops running while the app shuts down.
                                ViewModel.MainWindow_VM.MainAppWindow.Changed -= MainAppWindow_Changed;
                            }
                            // Cancel is cleared, but the window actually ends through the Exit
                            // call on the next line.
                            args.Cancel = false;
                            Microsoft.UI.Xaml.Application.Current.Exit();
                        }
                        else if (res == ContentDialogResult.Secondary)
                        {
                            // "No", or dismissing the dialog any other way, keeps the window and
                            // every tab open.
                            args.Cancel = true;
                        }
                        else
                        {
                            args.Cancel = true;
                        }

                        dialog = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during the close sequence is logged and the app still exits, so a
                // failure cannot leave the window stuck open.
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(MainAppWindow_Closing Method: " + ex.Message);
                Microsoft.UI.Xaml.Application.Current.Exit();
                args.Cancel = false;
            }
        }
        /// <summary>
        /// Subscribes MainAppWindow_Changed to the AppWindow's Changed event; OnNavigatedTo calls
        /// this once, after MainWindow_VM is set.
        /// </summary>
        public void CurrentWindowSize()
        {
            try
            {
                ViewModel.MainWindow_VM.MainAppWindow.Changed += MainAppWindow_Changed;
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView(CurrentWindowSize Method: " + ex.Message);

            }
        }

        /// <summary>
        /// Recomputes the width left for the tab strip from the window's current bounds on every
        /// AppWindow change.
        /// </summary>
        public void MainAppWindow_Changed(Microsoft.UI.Windowing.AppWindow sender, Microsoft.UI.Windowing.AppWindowChangedEventArgs args)
        {
            try
            {
                var bounds = ViewModel.MainWindow_VM.MainWindow_cs.Bounds;
                // Fixed room taken by the header: the right-side button area, the left content and
                // a 10-unit gap.
                double remainingWidth = rightSideHeaderWidth + leftSideHeaderWidth + 10;
                double closeButtonWidth = ViewModel.MainWindow_VM.MainAppWindowTitleBar.RightInset;

                // Example: a 1200-wide window with a RightInset of 138, a right width of 44.8 and
                // a left width of 60 leaves 1200 - 138 - 114.8 = 947.2.
                double result = bounds.Width - closeButtonWidth - remainingWidth;

                WindowSize(result, closeButtonWidth);

            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in MainAppWindow_Changed(HomeView.Cs: " + ex.Message);
            }
        }

        /// <summary>
        /// Same calculation as MainAppWindow_Changed, but it uses the new size carried by the XAML
        /// window's SizeChanged event rather than reading Bounds.
        /// </summary>
        private void Window_SizeChanged(object sender, WindowSizeChangedEventArgs args)
        {
            try
            {
                var size = args.Size;
                double remainingWidth = rightSideHeaderWidth + leftSideHeaderWidth + 10;
                double closeButtonWidth = ViewModel.MainWindow_VM.MainAppWindowTitleBar.RightInset;

                double result = size.Width - closeButtonWidth - remainingWidth;
                WindowSize(result, closeButtonWidth);
            }
            catch(Exception p)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in Window_SizeChanged(HomeView.Cs: " + p.Message);
            }
        }

        /// <summary>
        /// Stores the computed tab-strip width on the view model. A negative close-button inset is
        /// ignored, so the last non-negative value stays in place.
        /// </summary>
        public void WindowSize(double width, double closeButtonWidth)
        {
            try
            {
                ViewModel.DisplayWidth = width;

                if (closeButtonWidth >= 0)
                {
                    ViewModel.CloseButtonWidth = closeButtonWidth;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(WindowSize Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Handles the close button of a tab. When the tab's page exists it is asked first, by
        /// posting {"operation":"Action_beforeUnload","data":""}, and the timer is started; the tab
        /// itself is not closed here in that case.
        /// </summary>
        private void TabViewItemsSourceSample_TabCloseRequested(TabView sender, TabViewTabCloseRequestedEventArgs args)
        {
            try
            {
                if (args.Item is TabViewModel tabViewItem_VM)
                {
                    // Remembers which tab the close was requested for, so later steps in the view
                    // model can find it.
                    ViewModel.TabCloseRequested = tabViewItem_VM;

                    var currentView = tabViewItem_VM.DataContent as Grid;
                    var browser = currentView.Children.FirstOrDefault() as WebView2;
                    JsonObject jsonObject = new JsonObject();
                    // The "data" field is sent as an empty string so the message always has the
                    // same two fields.
                    jsonObject["operation"] = JsonValue.CreateStringValue("Action_beforeUnload");
                    jsonObject["data"] = JsonValue.CreateStringValue("");

                    // A tab never shown has no page to ask, so it closes at once.
                    if (browser?.CoreWebView2 == null)
                    {
                        ViewModel.TabCloseRequest(tabViewItem_VM);
                        return;
                    }
                    // Posting the message returns at once; the page's reply does not come back
                    // through this method.
                    browser.CoreWebView2.PostWebMessageAsJson(jsonObject.ToString());
                    ViewModel.StartTimer();
                }
            }
            catch(Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(TabViewItemsSourceSample_TabCloseRequested Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Button handler that calls RandomCrash, whose exception is not caught in this class.
        /// </summary>
        private void btnCrash_Click(object sender, RoutedEventArgs e)
        {
            RandomCrash();
        }

        /// <summary>
        /// Throws an IndexOutOfRangeException on every call.
        /// </summary>
        private void RandomCrash()
        {
            throw new IndexOutOfRangeException();
        }

        private void btnEvent_Click(object sender, RoutedEventArgs e)
        {
        }

        //Setting the property while loading the content to pass as parameter while cilcking clse icon in Tabview header
        private void TabContentPresenter_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Keeps a reference to the ContentPresenter that just loaded, so it can be passed
                // along when a tab's close icon is clicked; the new instance created on the line
                // before is replaced straight away.
                ViewModel.TabContentPresenter = new ContentPresenter();
                ViewModel.TabContentPresenter = sender as ContentPresenter;
            }
            catch(Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(TabContentPresenter_Loaded Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Keeps the tab models in step with the TabView's selection: exactly one tab is marked
        /// IsSelected, the window title follows that tab, and the home icon, add button and last
        /// separator are updated. A selection that is not a TabViewModel changes nothing.
        /// </summary>
        private void nmTabView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if ((sender as TabView).SelectedItem is TabViewModel selectedTab)
                {
                    // Clears every flag first, through a ToList snapshot, so the tab that was
                    // selected before does not stay marked.
                    ViewModel.TabViewList.ToList().ForEach(x => x.IsSelected = false);

                    int tabIndex = 0;
                    foreach (var item in ViewModel.TabViewList)
                    {
                        if (item == selectedTab)
                        {
                            // The window title shows the selected tab's HeaderName.
                            ViewModel.MainWindow_VM.MainWindow_cs.Title = item.HeaderName;

                            item.IsSelected = true;

                            // Zero-based position of the tab; for example, selecting the third tab
                            // stores 2.
                            ViewModel.TabSelectedIndex = tabIndex;

                            var childWebview = (item.DataContent as Grid).Children.FirstOrDefault() as WebView2;
                            if (childWebview != null && childWebview.CoreWebView2 != null)
                            {
                                // Removed before it is attached, so selecting the same tab again
                                // leaves the handler attached once.
                                childWebview.CoreWebView2.SourceChanged -= ViewModel.CoreWebView2_SourceChanged;
                                childWebview.CoreWebView2.SourceChanged += ViewModel.CoreWebView2_SourceChanged;
                                // When UrlSeperation's second part is "new" for the loaded
                                // address, the add-tab button is disabled; any other value enables
                                // it. Tabs whose page does not exist yet leave the button as it
                                // was.
                                if (ViewModel.UrlSeperation(childWebview.CoreWebView2.Source).Item2 == "new")
                                {
                                    ViewModel.IsAddButtonEnable = false;
                                }
                                else
                                {
                                    ViewModel.IsAddButtonEnable = true;
                                }
                            }

                            break;
                        }
                        tabIndex++;
                    }

                    // Index 0 is the first, home tab, so only that position highlights the home
                    // icon; for example, index 2 turns it off.
                    if (ViewModel.TabSelectedIndex > 0)
                    {
                        ViewModel.IsHomeIconSelected = false;
                    }
                    else if (ViewModel.TabSelectedIndex == 0)
                    {
                        ViewModel.IsHomeIconSelected = true;
                    }

                    // The trailing separator is hidden while the last tab is selected and shown
                    // otherwise.
                    if (ViewModel.TabViewList.LastOrDefault().IsSelected)
                    {
                        ViewModel.LastSeparator = Visibility.Collapsed;
                    }
                    else
                    {
                        ViewModel.LastSeparator = Visibility.Visible;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(nmTabView_SelectionChanged Method: " + ex.Message);
            }
        }

        private void nmTabView_AddTabButtonClick(TabView sender, object args)
        {
            try
            {
                ViewModel.AddNewTab();
            }
            catch(Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(nmTabView_AddTabButtonClick Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Shared handler for the menu items; each passes its CommandParameter to
        /// MenuFlyoutSelectedItem.
        /// </summary>
        private void MenuFlyoutItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each menu item identifies its command through its CommandParameter string.
                var param = (e.OriginalSource as MenuFlyoutItem).CommandParameter as string;
                // Only these edit commands close the hamburger flyout before the command runs;
                // other commands leave it open.
                if (param == "Cut" || param == "Copy" || param == "Paste" || param == "Duplicate" || param == "Delete")
                {
                    nmHamburgButton.Flyout.Hide();
                }

                var focused = FocusManager.GetFocusedElement();

                if (ViewModel.TabViewList != null && ViewModel.TabViewList.Count > 0)
                {
                    // Gives keyboard focus to the selected tab's WebView2 before the command runs;
                    // a tab without a CoreWebView2 is skipped.
                    foreach (var tabView in ViewModel.TabViewList.ToList())
                    {
                        if (tabView.IsSelected)
                        {
                            var tabGrid = tabView.DataContent as Grid;
                            var child = tabGrid.Children.FirstOrDefault() as WebView2;

                            if (child != null && child.CoreWebView2 != null)
                            {
                                child.Focus(FocusState.Programmatic);
                            }
                        }
                    }
                }
                // Passed even when the sender is not a MenuFlyoutItem; in that case the cast above
                // has already thrown and this line is not reached.
                ViewModel.MenuFlyoutSelectedItem(param);

            }
            catch(Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(MenuFlyoutItem_Click Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Win32 PostMessage from user32.dll; it queues the message and returns without waiting for
        /// it to be handled.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Asks the window to close as its title bar's close button does (SC_CLOSE), so the close
        /// runs through MainAppWindow_Closing.
        /// </summary>
        private void nmCloseWindow_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // WM_SYSCOMMAND with SC_CLOSE is the message Windows sends when the system close
                // command is chosen; the window handle comes from the WinUI window through
                // WindowNative.GetWindowHandle.
                const uint WM_SYSCOMMAND = 0x0112;
                const int SC_CLOSE = 0xF060;
                PostMessage(WinRT.Interop.WindowNative.GetWindowHandle(ViewModel.MainWindow_VM.MainWindow_cs), WM_SYSCOMMAND, (IntPtr)SC_CLOSE, IntPtr.Zero);
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(nmCloseWindow_Click Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Opens the report page in the default browser through the system launcher; a failure to
        /// launch is only logged.
        /// </summary>
        private async void nmSendReport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                await Launcher.LaunchUriAsync(
                new Uri("https://www.vendor.example/show/"));
            }
            catch (Exception ex) 
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(nmSendReport_Click Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Turns on the view model's About popup flag; AboutShowPopUp_Tapped and nmClose_Tapped
        /// turn it off again.
        /// </summary>
        private void nmAboutShow_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ViewModel.IsAboutShow = true;
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(nmAboutShow_Click Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Opens the help page in the default browser through the system launcher.
        /// </summary>
        private async void nmHelpTopics_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var uri = new Uri("https://help.vendor.example/portal/en/kb/show/web-app");
                await Launcher.LaunchUriAsync(uri);
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(nmHelpTopics_Click Method: " + ex.Message);
            }
        }
        private void nmMinimize_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Minimizing is left to the view model.
                ViewModel.Minimize();
            }
            catch(Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(nmMinimize_Click Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Hides the download toast by collapsing it through the view model.
        /// </summary>
        private void nmCloseDownloadPopup_Tapped(object sender, TappedRoutedEventArgs e)
        {
            try
            {
                ViewModel.IsDownloadedToast = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(nmCloseDownloadPopup_Tapped Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Opens, in File Explorer, the folder that holds the last downloaded file, as recorded in
        /// ViewModel.DownloadFilePath.
        /// </summary>
        private async void nmOpenDownloadFolder_Tapped(object sender, TappedRoutedEventArgs e)
        {
            try
            {


                var path = ViewModel.DownloadFilePath;
                // The path is cut at its last backslash, keeping the backslash; for example,
                // "C:\Downloads\report.pdf" gives "C:\Downloads\". A path with no backslash opens
                // nothing.
                var lastIndex = path.LastIndexOf('\\');
                if (lastIndex >= 0)
                {
                    path = path.Substring(0, lastIndex + 1);

                    // Throws when the folder no longer exists or cannot be accessed; the exception
                    // is logged and nothing opens.
                    StorageFolder folder = await StorageFolder.GetFolderFromPathAsync(path);

                    _ = await Windows.System.Launcher.LaunchFolderAsync(folder);

                }
            }
            catch(Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(nmOpenDownloadFolder_Tapped Method: " + ex.Message);
            }


        }

        /// <summary>
        /// Resets the hamburger button's background to transparent when its menu closes, undoing
        /// the highlight set in nmHamburgPopUp_Opened.
        /// </summary>
        private void nmHamburgPopUp_Closed(object sender, object e)
        {
            try
            {
                var menu = (sender as MenuFlyout).Target as Microsoft.UI.Xaml.Controls.Button;
                menu.Background = new SolidColorBrush(Microsoft.UI.Colors.Transparent);
            }
            catch(Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(nmHamburgPopUp_Closed Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Highlights the button the menu is attached to while the menu is open; the colour comes
        /// from StaticStrings under "HamburgButton_BGSelected".
        /// </summary>
        private void nmHamburgPopUp_Opened(object sender, object e)
        {
            try
            {
                var nmSelected = ColorHelper.ToColor(StaticStrings.GetColorCode("HamburgButton_BGSelected"));
                var menu = (sender as MenuFlyout).Target as Microsoft.UI.Xaml.Controls.Button;
                menu.Background = new SolidColorBrush(nmSelected);
            }
            catch( Exception ex )
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(nmHamburgPopUp_Opened Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Moves the selection to the next tab; the change itself is made by the view model's
        /// TabSelection.
        /// </summary>
        private void nmNextTabSelection_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ViewModel.TabSelection("ShowNext");
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(nmNextTabSelection_Click Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Moves the selection to the previous tab through the same TabSelection call.
        /// </summary>
        private void nmPreviousTabSelection_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ViewModel.TabSelection("ShowPrevious");
            }
            catch(Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(nmPreviousTabSelection_Click Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Before the hamburger menu opens, passes the selected tab's CoreWebView2 to
        /// TopBarVisibility. Tabs whose page does not exist yet are skipped, so nothing is called
        /// for them.
        /// </summary>
        private void nmHamburgPopUp_Opening(object sender, object e)
        {
            try
            {
                if (ViewModel.TabViewList != null && ViewModel.TabViewList.Count > 0)
                {
                    foreach (var tabView in ViewModel.TabViewList.ToList())
                    {
                        if (tabView.IsSelected)
                        {
                            var tabGrid = tabView.DataContent as Grid;
                            var child = tabGrid.Children.FirstOrDefault() as WebView2;

                            if (child != null && child.CoreWebView2 != null)
                            {
                                ViewModel.TopBarVisibility(child.CoreWebView2);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(nmHamburgPopUp_Opening Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Closes every tab to the right of the selected one, counting positions from 1.
        /// </summary>
        private void nmCloseRightSideTab_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Example: with tabs A, B, C and D and B selected, this loop stops at 2; if no tab
                // is selected, it ends at Count + 1 and nothing gets closed.
                int cloeRightTabIndex = 1;

                foreach (var tabView in ViewModel.TabViewList.ToList())
                {
                    if (tabView.IsSelected)
                    {
                        break;
                    }
                    cloeRightTabIndex++;
                }

                // Both loops go over ToList snapshots, so the loop stays valid even if
                // TabCloseRequest changes TabViewList; in the example, C (3) and D (4) are closed.
                int tabIndex = 1;
                foreach (var tabView in ViewModel.TabViewList.ToList())
                {
                    if (tabIndex > cloeRightTabIndex)
                    {
                        ViewModel.TabCloseRequest(tabView);
                    }
                    tabIndex++;
                }
            }
            catch(Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(nmCloseRightSideTab_Click Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Selects the first tab, the home tab, and highlights the home icon directly rather than
        /// waiting for the selection handler to do it.
        /// </summary>
        private void nmHomebutton_Tapped(object sender, TappedRoutedEventArgs e)
        {
            try
            {
                ViewModel.TabSelectedIndex = 0;
                ViewModel.IsHomeIconSelected = true;
            }
            catch(Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(nmHomebutton_Tapped Method: " + ex.Message);
            }
        }

        /// <summary>
        /// The home tab, the first item of the tab list, is never dragged.
        /// </summary>
        private void nmTabView_TabDragStarting(TabView sender, TabViewTabDragStartingEventArgs args)
        {
            try
            {
                // The item being dragged is compared by reference with the first entry of the tab
                // list.
                if (ViewModel.TabViewList.FirstOrDefault() == args.Item)
                {
                    args.Cancel = true;
                }
            }
            catch(Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(nmTabView_TabDragStarting Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Shows the standard system overlays when the drag area is double-tapped; an exception
        /// from the view APIs is only logged.
        /// </summary>
        private void nmWindowDrag_DoubleTapped(object sender, Microsoft.UI.Xaml.Input.DoubleTappedRoutedEventArgs e)
        {
            try
            {
                ApplicationView view = ApplicationView.GetForCurrentView();
                DisplayInformation info = DisplayInformation.GetForCurrentView();
                
                uint screenWidth = info.ScreenWidthInRawPixels;
                uint screenHeight = info.ScreenHeightInRawPixels;

                view.ShowStandardSystemOverlays();
            }
            catch(Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(nmWindowDrag_DoubleTapped Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Makes the loaded Grid the window's title bar, so it serves as the drag region of the
        /// custom header.
        /// </summary>
        private void nmWindowDrag_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var gridTitle = sender as Grid;
                ViewModel.MainWindow_VM.MainWindow_cs.SetTitleBar(gridTitle);
            }
            catch(Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(nmWindowDrag_Loaded Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Records the width of the left header content once it has loaded, for the tab-area width
        /// calculation.
        /// </summary>
        private void LeftContentPresenter_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                ContentPresenter contentPresenter = sender as ContentPresenter;
                if (contentPresenter != null)
                {
                    leftSideHeaderWidth = contentPresenter.RenderSize.Width;
                }
            }
            catch(Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(LeftContentPresenter_Loaded Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Updates the right-side width used by the width calculation whenever the add button is
        /// resized.
        /// </summary>
        private void AddButton_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                // Get the updated width of the AddButton
                rightSideHeaderWidth = e.NewSize.Width;
            }
            catch(Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(AddButton_SizeChanged Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Stores the tab view's top bar Grid on the view model once it has loaded; the new Grid
        /// created on the line before is replaced straight away.
        /// </summary>
        private void nmTabViewTopBar_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                ViewModel.TabViewListView = new Grid();
                ViewModel.TabViewListView = sender as Grid;
            }
            catch(Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(nmTabViewTopBar_Loaded Method: " + ex.Message);
            }
        }
        /// <summary>
        /// Shows the spinner during the Store query, then always shows the result popup; on failure
        /// both are hidden and the title bar gets its normal colours back.
        /// </summary>
        private async Task CheckForUpdatesAsync()
        {
            try
            {
                // Switches the title bar to its darkened colours while the loader and popup
                // overlay the page.
                ViewModel.ThemeHeaderDarkBG(ViewModel.SavedTheme, ViewModel.MainWindow_VM.MainWindow_cs);
                nmLoader.Visibility = Visibility.Visible;
                // Queries the Microsoft Store for updates to the app and its optional packages; it
                // throws when the Store cannot be reached.
                var updates = await StoreContext.GetDefault().GetAppAndOptionalStorePackageUpdatesAsync();
                nmLoader.Visibility = Visibility.Collapsed;
                nmCheckforUpdatePopUp.Visibility = Visibility.Visible;

                // Any pending package counts as an update; the popup's text and its dismiss label
                // ("Cancel" or "Ok") follow from the count.
                if (updates.Count > 0)
                {
                    ViewModel.IsUpdateAvailable = true;
                    ViewModel.NewVersionAvailableHeader = StaticStrings.NewVersionAvailableHeaderText;
                    ViewModel.NewVersionAvailableBody = StaticStrings.NewVersionAvailableBodyText;
                    ViewModel.UpdatePopupCancel = "Cancel";
                }
                else
                {
                    // No updates available
                    ViewModel.IsUpdateAvailable = false;
                    ViewModel.NewVersionAvailableHeader = StaticStrings.NewVersionNotAvailableHeaderText;
                    ViewModel.NewVersionAvailableBody = StaticStrings.NewVersionNotAvailableBodyText;
                    ViewModel.UpdatePopupCancel = "Ok";

                }
            }
            catch (Exception ex)
            {
                // Hides the loader and the popup, then restores the title bar colours for the
                // saved theme.
                nmLoader.Visibility = Visibility.Collapsed;
                nmCheckforUpdatePopUp.Visibility = Visibility.Collapsed;
                ViewModel.ThemeHeader(ViewModel.SavedTheme, ViewModel.MainWindow_VM.MainWindow_cs);
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(CheckForUpdatesAsync Method: "+ ex.Message);
            }

        }

        /// <summary>
        /// Awaits the check, so any exception that CheckForUpdatesAsync lets through is caught
        /// here.
        /// </summary>
        private async void nmCheckForUpdate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                await CheckForUpdatesAsync();
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(nmCheckForUpdate_Click Method: " + ex.Message);
            }

        }

        /// <summary>
        /// Dismisses the update popup and restores the title bar colours that CheckForUpdatesAsync
        /// darkened.
        /// </summary>
        private void nmUpdatePopupCancel_Tapped(object sender, TappedRoutedEventArgs e)
        {
            try
            {
                nmCheckforUpdatePopUp.Visibility = Visibility.Collapsed;
                ViewModel.ThemeHeader(ViewModel.SavedTheme, ViewModel.MainWindow_VM.MainWindow_cs);
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(nmUpdatePopupCancel_Tapped Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Opens the app's Microsoft Store page through the ms-windows-store URI scheme; as an
        /// async void method, its callers do not wait for the launch.
        /// </summary>
        public async void RedirectToStore()
        {
            try
            {
                await Launcher.LaunchUriAsync(
                new Uri("ms-windows-store://pdp/?ProductId=YOUR_STORE_PRODUCT_ID"));
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(RedirectToStore Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Starts the Store launch and hides the popup straight away, without waiting for the
        /// launch to finish.
        /// </summary>
        private void nmUpdate_Tapped(object sender, Microsoft.UI.Xaml.Input.TappedRoutedEventArgs e)
        {
            try
            {
                RedirectToStore();
                nmCheckforUpdatePopUp.Visibility = Visibility.Collapsed;

            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(nmUpdate_Tapped Method: " + ex.Message);
            }

        }

        /// <summary>
        /// Tapping the About popup closes it.
        /// </summary>
        private void AboutShowPopUp_Tapped(object sender, TappedRoutedEventArgs e)
        {
            try
            {
                ViewModel.IsAboutShow = false;
            }
            catch(Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(AboutShowPopUp_Tapped Method: " + ex.Message);
            }
        }

        /// <summary>
        /// The close control of the About popup clears the same flag.
        /// </summary>
        private void nmClose_Tapped(object sender, TappedRoutedEventArgs e)
        {
            try
            {
                ViewModel.IsAboutShow = false;
            }
            catch(Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(nmClose_Tapped Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs whenever the root grid's effective theme changes: it saves the theme name, repaints
        /// the title bar and recolours the home tab's icon and button.
        /// </summary>
        private void RootGrid_ActualThemeChanged(FrameworkElement sender, object args)
        {
            try
            {
                var theme = sender.ActualTheme;
                // Starts from the application's requested theme name; ElementTheme.Default matches
                // neither case below, so that name is what gets saved then.
                var siteColorScheme = Application.Current.RequestedTheme.ToString();
                switch (theme)
                {
                    case ElementTheme.Light:
                        siteColorScheme = "Light";
                        break;
                    case ElementTheme.Dark:
                        siteColorScheme = "Dark";
                        break;
                }

                // The value is written and then read back, so SavedTheme always holds what local
                // settings now contain.
                ShowCommonUtil.SetValueToLocalSettings("SelectedThemes", siteColorScheme, "");

                ViewModel.SavedTheme = Convert.ToString(ShowCommonUtil.GetValueFromLocalSettings("SelectedThemes", null, ""));

                // While the About or update popup is showing, the darkened title bar variant is
                // used so the header matches the overlay.
                if (ViewModel.IsAboutShow || nmCheckforUpdatePopUp.Visibility == Visibility.Visible)
                {
                    ViewModel.ThemeHeaderDarkBG(ViewModel.SavedTheme, ViewModel.MainWindow_VM.MainWindow_cs);
                }
                else
                {
                    ViewModel.ThemeHeader(ViewModel.SavedTheme, ViewModel.MainWindow_VM.MainWindow_cs);
                }

                // The home icon colour is applied to the first tab, and the home button background
                // reflects whether the home tab is selected.
                if (ViewModel.SavedTheme == "Light")
                {
                    if (ViewModel.TabViewList.Count > 0)
                    {
                        var lightThemeHomeIconColor = ColorHelper.ToColor("#454545");
                        var lightHover = ColorHelper.ToColor("#FFFFFF");

                        ViewModel.TabViewList.First().IconColor = new SolidColorBrush(lightThemeHomeIconColor);

                        if (ViewModel.IsHomeIconSelected)
                        {
                            nmHomebutton.Background = new SolidColorBrush(lightHover);
                        }
                        else
                        {
                            nmHomebutton.Background = new SolidColorBrush(Microsoft.UI.Colors.Transparent);
                        }
                    }
                }
                else if (ViewModel.SavedTheme == "Dark")
                {
                    if (ViewModel.TabViewList.Count > 0)
                    {
                        var darkThemeHomeIconColor = ColorHelper.ToColor("#EFEFEF");
                        var hover = ColorHelper.ToColor("#444444");
                        ViewModel.TabViewList.First().IconColor = new SolidColorBrush(darkThemeHomeIconColor);

                        if (ViewModel.IsHomeIconSelected)
                        {
                            nmHomebutton.Background = new SolidColorBrush(hover);
                        }
                        else
                        {
                            nmHomebutton.Background = new SolidColorBrush(Microsoft.UI.Colors.Transparent);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(RootGrid_ActualThemeChanged Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Shows the hand cursor while the pointer is over the CustomGrid.
        /// </summary>
        private void CustomGrid_PointerEntered(object sender, PointerRoutedEventArgs e)
        {
            try
            {
                var closeIcon = sender as CustomGrid;
                closeIcon.ChangeCursor(Microsoft.UI.Input.InputSystemCursor.Create(Microsoft.UI.Input.InputSystemCursorShape.Hand));
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(CustomGrid_PointerEntered Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Restores the arrow cursor when the pointer leaves the grid.
        /// </summary>
        private void CustomGrid_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            try
            {
                var closeIcon = sender as CustomGrid;
                closeIcon.ChangeCursor(Microsoft.UI.Input.InputSystemCursor.Create(Microsoft.UI.Input.InputSystemCursorShape.Arrow));
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(CustomGrid_PointerExited Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Closes the global popup: it clears its visibility flag, shuts the login page's WebView2
        /// and tells every open page that the user closed the popup.
        /// </summary>
        private void CustomGrid_Tapped(object sender, TappedRoutedEventArgs e)
        {
            try
            {
                ViewModel.IsGlobalPopupVisibility = false;

                // The login page's navigation cache is disabled after its WebView2 is closed, so a
                // later navigation gets a fresh login page instead of reusing this one.
                if (ViewModel.LoginPage != null)
                {
                    ViewModel.LoginPage.nmWebview2.Close();
                    ViewModel.LoginPage.NavigationCacheMode = NavigationCacheMode.Disabled;
                }

                // Unlike the focus message, this goes to every tab with a loaded page, not only
                // the selected tab; the message carries only the "operation" field.
                foreach (var tabView in ViewModel.TabViewList.ToList())
                {
                    JsonObject jsonObject = new JsonObject();
                    var browser = (tabView.DataContent as Grid).Children.FirstOrDefault() as WebView2;
                    if (browser != null && browser.CoreWebView2 != null)
                    {
                        jsonObject["operation"] = JsonValue.CreateStringValue("Action_GlobalPopupVisibility_userClosed");

                        browser.CoreWebView2.PostWebMessageAsJson(jsonObject.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeView.cs(CustomGrid_Tapped Method: " + ex.Message);
            }
        }
    }
}
