/*
 * Imports presentation files into the web editor and sets up the WebView2 tabs that show them. An
 * import picks or receives a file, runs a Java converter into temporary folders, and gives the
 * page a URL on a virtual host. NewTabCreationFromWebViewCall maps that host to a local folder
 * whenever a tab's core initializes, which is how those URLs resolve. The remaining methods route
 * menu commands to the page or to tab actions, open http and https links in the system browser,
 * and open a file path passed at activation. The async void members catch and log their own
 * exceptions.
 */
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Microsoft.Web.WebView2.Core;
using Microsoft.Win32;
using Newtonsoft.Json;
using Windows.Storage;
using Windows.Storage.Pickers;
using Evdeza.Logging;
using ShowWinUI.JavaUtils;
using ShowWinUI.Model;
using ShowWinUI.Util;
using System;
using System.IO;
using System.IO.Compression;
using System.IO.Pipes;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Text.Json;
using System.Threading.Tasks;
using WebView2 = Microsoft.UI.Xaml.Controls.WebView2;
using Windows.ApplicationModel;
using Windows.ApplicationModel.Activation;
using Windows.ApplicationModel.DataTransfer;
using Windows.Foundation;
using Windows.Graphics.Capture;
using Windows.Graphics.Display;
using Windows.Services.Store;
using Windows.Storage.Streams;
using WinRT.Interop;
using ShowWinUI.Base;
using Windows.System;
using static System.Net.Mime.MediaTypeNames;

namespace ShowWinUI.ViewModel
{
    public partial class HomeViewModel : BaseClass
    {
        /// <summary>
        /// Flags select the path: nativeImport runs the Java converter, while a false nativeImport
        /// with openWithFile true copies OpenWithFileAsync into the file-association folder. With
        /// both flags false the method only prepares the temporary folders and ends. A failed
        /// password retry calls this method again with the same flags.
        /// </summary>
        private async Task ImportToPptxConversion(bool nativeImport, bool isJson, StorageFile storageFile, string passwordParam, bool importMenuClicked, bool openWithFile, string filePath, bool isCloudImport)
        {
            try
            {
                // With no file given, the picker asks for one; a cancelled picker gives null.
                StorageFile? pickedFile = nativeImport ? await FilePickerMethod(storageFile) : null;
                // The picked file goes through GetStorageFileAsync before use, so the converter
                // and status messages work on the file that call returns.
                StorageFile? importFile = pickedFile != null ? await GetStorageFileAsync(pickedFile) : null;

                // When nativeImport is false, importFile is always null, so this test only ends
                // the import for a native import whose picker gave no file.
                if (nativeImport && importFile == null)
                {
                    PostMessageForImportingStatus("FileNotChosen", "");
                    Logger.Error(LogManager.GetCallerInfo(), "Picker opened, but no file was selected");
                    return;
                }

                // The folders are prepared before either branch runs. The converter writes into
                // importConvertedFolder and uses temDataFolder, and the open-with branch copies
                // into fileAssocFolder.
                var (fileAssocFolder, importConvertedFolder, temDataFolder) = await PrepareTempFoldersAsync();

                if (nativeImport && importFile != null)
                {
                    // ResolvePasswordAsync returns the IsImportPasswordPopUpClosed value when the
                    // user dismisses the password popup, and the import then stops without a
                    // status message.
                    string passwordToUse = await ResolvePasswordAsync(importFile, passwordParam);
                    if (passwordToUse == IsImportPasswordPopUpClosed)
                        return;

                    // The page is told conversion has started and the home tab is shown before the
                    // converter runs, because RunJarAsync can take a while.
                    PostMessageForImportingStatus("Converting", importFile.DisplayName);
                    GoToHomeTab("");

                    // The Java converter's exit code selects the branch: 0 success, 1 conversion
                    // failure, 2 password needed or wrong; 108 (native error) and any other code
                    // fail too.
                    var (outputFile, exitCode) = await JavaExecutor.RunJarAsync(importFile.Path, importConvertedFolder.Path, importFile.DisplayName, isJson, passwordToUse, temDataFolder.Path);

                    if (exitCode == 0)
                    {
                        var convertedFileUrl = "https://showWindowsVirtualHostFolderAccess/pptxConversion/" + importFile.DisplayName + ".zslides";

                        // The URL is passed as a single-element array, together with the source
                        // path and the flags that say how the import started.
                        await SendConversionResultAsync(importFile.Path, new string[] { convertedFileUrl }, importMenuClicked, openWithFile, nativeImport, importFile.DisplayName, importFile.FileType);
                    }
                    else if (exitCode == 1)
                    {
                        PostMessageForImportingStatus("Failed", importFile.DisplayName);
                        Logger.Error(LogManager.GetCallerInfo(), $"Conversion failed: {outputFile}");
                    }
                    else if (exitCode == 2) // password required or wrong password
                    {
                        PostMessageForImportingStatus("IncorrectPassword", importFile.DisplayName);
                        // The converter is not run again until the page supplies another password.
                        // Closing the popup ends the import, with the IncorrectPassword status as
                        // the last message sent.
                        string pwd = await WaitForPasswordAsync();
                        if (pwd != IsImportPasswordPopUpClosed)
                            await ImportToPptxConversion(nativeImport, isJson, importFile, pwd, importMenuClicked, openWithFile, filePath, isCloudImport);
                    }
                    else // 108 native error, or an unexpected exit code
                    {
                        PostMessageForImportingStatus("Failed", importFile.DisplayName);
                        Logger.Error(LogManager.GetCallerInfo(), $"Native error during conversion ({exitCode}): {outputFile}");
                    }
                }
                else if (!nativeImport && openWithFile)
                {
                    // ReplaceExisting means a file of the same name in the association folder is
                    // overwritten, so the page loads the newest copy.
                    await OpenWithFileAsync.CopyAsync(fileAssocFolder, OpenWithFileAsync.Name, NameCollisionOption.ReplaceExisting);

                    var openedFileUrl = "https://showWindowsVirtualHostFolderAccess/fileassociate/" + OpenWithFileAsync.Name;

                    await SendConversionFromOnlineResultAsync(OpenWithFileAsync.Path, openedFileUrl, importMenuClicked, openWithFile, nativeImport, OpenWithFileAsync.DisplayName, OpenWithFileAsync.FileType);
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged; the stack trace is not kept. The page is told the
                // import failed, so it does not keep showing a conversion in progress.
                Logger.Error(LogManager.GetCallerInfo(), "Error in ImportToPptxConversion: " + ex.Message);
                // The failure message uses the name of the file passed in as storageFile, not the
                // picked one, so an exception during a picker import reports an empty name.
                PostMessageForImportingStatus("Failed", storageFile?.DisplayName ?? "");
            }
        }

        /// <summary>
        /// async void: exceptions are caught here because a caller cannot await this method or see
        /// its failures. A malformed uri throws in the Uri constructor and is logged the same way.
        /// Only web addresses are launched; any other scheme could start an arbitrary protocol
        /// handler or file.
        /// </summary>
        private async void LaunchUriInDefaultBrowser(string uri)
        {
            try
            {
                var webUri = new Uri(uri);
                // The comparison is exact, and Uri stores the scheme in lowercase. An http or
                // https address opens in the browser; any other scheme is ignored without a log
                // entry.
                if (webUri.Scheme == Uri.UriSchemeHttps || webUri.Scheme == Uri.UriSchemeHttp)
                    await Windows.System.Launcher.LaunchUriAsync(webUri);
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(LaunchUriInDefaultBrowser Method: " + ex.Message);
            }
        }

        public async void ListingPageUIFunctionality()
        {
            try
            {
                // The handler is attached before EnsureCoreWebView2Async, so it is already in
                // place when the core finishes initializing.
                WebView2.CoreWebView2Initialized += WebView2_CoreWebView2Initialized;
                creatingTabItem(false);
                WebView2.Focus(FocusState.Keyboard);
                await WebView2.EnsureCoreWebView2Async();
                // Wait blocks the calling thread for 200 ms after the core is ready, instead of
                // yielding to other work.
                Task.Delay(200).Wait();
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(ListingPageUIFunctionality Method: " + ex.Message);
            }
        }

        async void NewTabCreationFromWebViewCall(string uri)
        {
            try
            {
                // If AlreadyOpenedTabChecking returns true for this uri, no new tab or WebView2
                // setup takes place.
                if (AlreadyOpenedTabChecking(uri))
                    return;

                CreatingTabViewUI();

                // This lambda runs once the core is ready. It must be attached before Source is
                // set and before EnsureCoreWebView2Async, or the event could fire before the
                // lambda is in place. Every call attaches another lambda to whatever control
                // WebView2 refers to at this moment.
                WebView2.CoreWebView2Initialized += (sender, initArgs) =>
                {
                    sender.Focus(Microsoft.UI.Xaml.FocusState.Programmatic);

                    // A missing APP_Version setting gives an empty string, so the agent suffix
                    // becomes ShowUWP()ShowJRE.
                    var appVersion = Convert.ToString(ShowWinUI.Util.ShowCommonUtil.GetValueFromLocalSettings("APP_Version", null, ""));

                    var currentUserAgent = sender.CoreWebView2.Settings.UserAgent;
                    // A user agent that already contains ShowUWP is written back unchanged, so the
                    // suffix is not appended twice. Otherwise version 1.2 turns "<default agent>"
                    // into "<default agent> ShowUWP(1.2)ShowJRE".
                    if (currentUserAgent.Contains("ShowUWP"))
                    {
                        sender.CoreWebView2.Settings.UserAgent = currentUserAgent;
                    }
                    else
                    {
                        var newUserAgent = "";
                        if (isStoreBuild)
                        {
                            newUserAgent = $"{sender.CoreWebView2.Settings.UserAgent} ShowUWP({appVersion})" + "ShowJRE";
                        }
                        else
                        {
                            newUserAgent = $"{sender.CoreWebView2.Settings.UserAgent} ShowUWP({appVersion})" + "ShowJRE";
                        }
                        sender.CoreWebView2.Settings.UserAgent = newUserAgent;
                    }


                    // The local host serves files from ImageFolder.
                    // showWindowsVirtualHostFolderAccess serves VirtualHostFolder, which the
                    // pptxConversion and fileassociate import URLs depend on.
                    sender.CoreWebView2.SetVirtualHostNameToFolderMapping("local", ImageFolder.Path, CoreWebView2HostResourceAccessKind.Allow);
                    sender.CoreWebView2.SetVirtualHostNameToFolderMapping("showWindowsVirtualHostFolderAccess", VirtualHostFolder, CoreWebView2HostResourceAccessKind.Allow);
                    sender.CoreWebView2.DocumentTitleChanged += CoreWebView2_DocumentTitleChanged;
                    sender.CoreWebView2.NavigationStarting += CoreWebView2_NavigationStarting;
                    sender.CoreWebView2.NavigationCompleted += CoreWebView2_NavigationCompleted;
                    sender.CoreWebView2.PermissionRequested += CoreWebView2_PermissionRequested;
                    sender.CoreWebView2.SourceChanged += CoreWebView2_SourceChanged;
                    // Dev tools, zoom, swipe navigation, the status bar and the default context
                    // menu are turned off. Script dialogs and web messages stay on, because the
                    // page talks to the app through posted messages.
                    sender.CoreWebView2.Settings.AreDevToolsEnabled = false;
                    sender.CoreWebView2.Settings.IsZoomControlEnabled = false;
                    sender.CoreWebView2.Settings.IsPinchZoomEnabled = false;
                    sender.CoreWebView2.Settings.IsSwipeNavigationEnabled = false;
                    sender.CoreWebView2.Settings.IsStatusBarEnabled = false;
                    sender.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false; //Right click Menu option 
                    sender.CoreWebView2.Settings.AreDefaultScriptDialogsEnabled = true; // alert prompt 
                    sender.CoreWebView2.Settings.IsWebMessageEnabled = true;        //postmessage
                    sender.CoreWebView2.NewWindowRequested += CoreWebView2_NewWindowRequested;
                    sender.CoreWebView2.WebMessageReceived += WebMessageReceived;
                    sender.CoreWebView2.ContainsFullScreenElementChanged += FullScreenMode;
                    sender.CoreWebView2.WindowCloseRequested += CoreWebView2_WindowCloseRequested;
                    sender.CoreWebView2.DownloadStarting += CoreWebView2_DownloadStarting;

                };

                // Setting Source also starts core creation. EnsureCoreWebView2Async then waits for
                // it, so the lambda above has run by the time this method returns.
                WebView2.Source = new Uri(uri);
                creatingTabItem(true);
                await WebView2.EnsureCoreWebView2Async();
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(NewTabCreationFromWebViewCall Method: " + ex.Message);
            }
        }

        public async void MenuFlyoutSelectedItem(string param)
        {
            try
            {
                // Editing, zoom and reload commands pass their own name to CallWebView2 unchanged.
                // The other commands act on tabs, import or quit in the app itself, and any
                // unmatched string does nothing.
                switch (param)
                {
                    case "Undo":
                        CallWebView2(param);
                        break;
                    case "Redo":
                        CallWebView2(param);
                        break;
                    case "Cut":
                        CallWebView2(param);
                        break;
                    case "Copy":
                        CallWebView2(param);
                        break;
                    case "Paste":
                        CallWebView2(param);
                        break;
                    case "Duplicate":
                        CallWebView2(param);
                        break;
                    case "Delete":
                        CallWebView2(param);
                        break;
                    case "HundredPercentage":
                        CallWebView2(param);
                        break;
                    case "Reset":
                        CallWebView2(param);
                        break;
                    case "ZoomIn":
                        CallWebView2(param);
                        break;
                    case "ZoomOut":
                        CallWebView2(param);
                        break;
                    case "Reload":
                        CallWebView2(param);
                        break;
                    case "Home":
                        // Index 0 is treated as the home tab, and IsHomeIconSelected marks the
                        // home icon as selected.
                        TabSelectedIndex = 0;
                        IsHomeIconSelected = true;
                        break;
                    case "NewTab":
                        AddNewTab();
                        break;
                    case "RecentlyClosedTab":
                        OpenRecentlyClosedTab();
                        break;
                    case "CloseTab":
                        CloseTab();
                        break;
                    case "ImportPresentation":
                        ImportPresentationClick();
                        break;
                    case "QuitShow":
                        // QuitApp is the only command awaited here, so a failure inside it is
                        // caught and logged by this method.
                        await QuitApp();
                        break;
                    case "MoveTabToNewWindow":
                        MoveTabToNewWindow();
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(MenuFlyoutSelectedItem Method: " + ex.Message);
            }
        }

        private async void HandleActivatedFile(string filePaths)
        {
            // The activation argument may hold several entries separated by '|'; only the first
            // path is opened. A missing or invalid path is logged here, as a throw out of the
            // async void would end the program.
            try
            {
                // An argument of a.pptx|b.pptx opens only a.pptx. An empty string yields an empty
                // path, which fails and is logged in the catch below.
                var file = await Windows.Storage.StorageFile.GetFileFromPathAsync(filePaths.Split('|').FirstOrDefault());
                await HandleActivatedFileAsync(file);
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(HandleActivatedFile Method: " + ex.Message);
            }
        }
    }
}
