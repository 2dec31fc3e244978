/*
 * Connects the native window to the web pages hosted in WebView2 controls, as one part of the
 * HomeViewModel class. When a page asks for the clipboard, a JSON reply is built from the
 * clipboard's HTML, plain text and image files, filtered by the page's format, size and count
 * limits, and posted back to that page. Other methods reopen the last entry of the stored
 * recently-closed-tab list, empty a local import folder, tell the first tab's page that the import
 * menu was clicked, close a tab's child windows, and set up each WebView2 once its core is ready.
 * Each method catches its own exceptions and writes them to the shared static Logger.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.Windows.AppLifecycle;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ShowWinUI.Base;
using ShowWinUI.Model;
using ShowWinUI.Util;
using ShowWinUI.Utils;
using Windows.ApplicationModel;
using Windows.ApplicationModel.DataTransfer;
using Windows.Data.Json;
using Windows.Foundation;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.UI.Popups;
using Evdeza.Logging;
using Clipboard = Windows.ApplicationModel.DataTransfer.Clipboard;

using WinRT.Interop;

namespace ShowWinUI.ViewModel
{
    public partial class HomeViewModel : BaseClass
    {
        /// <summary>
        /// One logger for the whole class, shared by every instance and every method here.
        /// </summary>
        private static Evdeza.Logging.Logger.ILogger Logger = global::Evdeza.Logging.LogManager.GetLogger();


        #region "Response to Web Page"

        /// <summary>
        /// Being async void, callers cannot await this method or see its exceptions, so every
        /// failure must be handled inside it. The reply goes to the coreWebView2 that is passed in.
        /// </summary>
        public async void ResponseClipboardDataToWeb(string Jsondata, CoreWebView2 coreWebView2)
        {
            try
            {
                // Input that is not valid JSON is dropped with no reply, so the page gets no
                // answer at all.
                if (StaticBoolean.IsValidJson(Jsondata))
                {
                    JObject? requestJson = JObject.Parse(Jsondata);

                    if (requestJson != null)
                    {
                        // A missing "files" key throws here, outside the inner try, so the outer
                        // catch only logs it and nothing is posted. The value's text is parsed
                        // again further down as an object of limits.
                        string? fileLimitsJson = requestJson["files"].ToString();

                        // The reply object and the data it carries are built before the clipboard
                        // is read, so the inner catch has something to post even when a read
                        // fails.
                        JsonObject? Response_getClipbardFromWindows = new JsonObject();

                        JsonArray? dataList = new JsonArray();
                        JsonObject? data = new JsonObject();
                        JsonObject? files = new JsonObject();

                        // Empty-string defaults for all three keys, so a failed read still sends
                        // the page a reply of the same shape.
                        data["files"] = JsonValue.CreateStringValue("");
                        data["html"] = JsonValue.CreateStringValue("");
                        data["text"] = JsonValue.CreateStringValue("");

                        string MaxSize = "";
                        string Formats = "";
                        string noOfFiles = "";

                        string fileName = "";
                        string fileExtension = "";
                        string filepath = "";
                        string plainText = "";
                        string htmlContent = "";
                        int TotalFileCount = 0;

                        try
                        {
                            // Every clipboard read below blocks on .Result, so an error arrives
                            // wrapped in an AggregateException and lands in the inner catch.
                            DataPackageView dataPackageView = Clipboard.GetContent();

                            if (dataPackageView.Contains(StandardDataFormats.Html))
                            {
                                string? html = dataPackageView.GetHtmlFormatAsync().AsTask().Result;

                                if (!string.IsNullOrEmpty(html))
                                {
                                    // The raw clipboard HTML is reduced to a single html element
                                    // before it is sent. If no such element is found, an empty
                                    // string is sent.
                                    htmlContent = ExtractHtmlElement(html);
                                }
                            }

                            if (dataPackageView.Contains(StandardDataFormats.Text))
                            {
                                plainText = dataPackageView.GetTextAsync().AsTask().Result;
                            }

                            // With no limits object the three limits keep their empty or zero
                            // values, so every image entry is skipped by the count check.
                            if (!string.IsNullOrEmpty(fileLimitsJson))
                            {
                                JObject? clip_obj = JObject.Parse(fileLimitsJson);

                                if (clip_obj != null)
                                {
                                    JToken? formats = clip_obj["formats"];

                                    if (formats != null)
                                    {
                                        // The formats token is kept as its lower-cased JSON text,
                                        // not as a list, and extensions are later matched against
                                        // it by substring.
                                        Formats = formats.ToString().ToLower();
                                    }

                                    JToken? maxSize = clip_obj["maxAllowedSizeBytes"];

                                    if (maxSize != null)
                                    {
                                        MaxSize = maxSize.ToString();
                                    }

                                    JToken? noOfFile = clip_obj["noOfFiles"];

                                    if (noOfFile != null)
                                    {
                                        noOfFiles = noOfFile.ToString();
                                        // The page's noOfFiles caps how many clipboard items are
                                        // examined; a missing value leaves the cap at zero, so no
                                        // image is returned at all, and a value outside the Int16
                                        // range throws, so the page gets the empty defaults.
                                        TotalFileCount = Convert.ToInt16(noOfFiles);
                                    }
                                }
                            }

                            // Folders and other storage items are also listed here. Only image
                            // files below the count cap produce entries.
                            if (dataPackageView.Contains(StandardDataFormats.StorageItems))
                            {
                                IAsyncOperation<IReadOnlyList<IStorageItem>>? items = dataPackageView.GetStorageItemsAsync();

                                string? Total_Files = Convert.ToString(items.AsTask().Result.Count);

                                // A position counter starting at 1, compared with the page's
                                // noOfFiles cap.
                                int Count = 1;

                                foreach (IStorageItem? item in items.AsTask().Result)
                                {
                                    // The cap counts every clipboard item, not only images. With
                                    // noOfFiles 2 and items [report.txt, a.png, b.jpg], report.txt
                                    // uses slot 1, a.png is handled in slot 2, and b.jpg is never
                                    // looked at.
                                    if (Count <= TotalFileCount)
                                    {
                                        // Non-image items and folders add no entry, but they still
                                        // use up a slot because Count increases below.
                                        if (item is StorageFile file && file.ContentType.StartsWith("image/"))
                                        {
                                            // A new object for each image, so every entry added to
                                            // dataList is a separate JSON object.
                                            files = new JsonObject();

                                            fileName = file.Name;
                                            fileExtension = file.FileType;
                                            filepath = file.Path;

                                            // Extension check by substring against the formats
                                            // text. For example, ".PNG" becomes "png", which is
                                            // found in ["png","jpeg"]. When Formats is empty the
                                            // image is always reported as Error_in_Format.
                                            if (!string.IsNullOrEmpty(Formats) && Formats.Contains(fileExtension.TrimStart('.').ToLower()))
                                            {
                                                // The stream and its bytes are stored in the class
                                                // members File and File_bytes, not in locals, so
                                                // they stay set after this method ends.
                                                File = file.OpenAsync(FileAccessMode.Read).AsTask().Result;
                                                File_bytes = await ConvertRandomAccessStreamToByteArray(File);

                                                ulong maxSizeInBytes;

                                                // If maxAllowedSizeBytes is missing or is not a
                                                // whole non-negative number, the file is read but no
                                                // entry is added, so the page gets no word about it.
                                                if (ulong.TryParse(MaxSize, out maxSizeInBytes))
                                                {
                                                    // Size is a class member that this method never
                                                    // assigns. Only a value strictly below the limit
                                                    // gives IsValid true. Equal or larger values give
                                                    // Error_Max_Size, and the bytes are still included.
                                                    if (Size < maxSizeInBytes)
                                                    {
                                                        files["FileName"] = JsonValue.CreateStringValue(fileName);
                                                        files["File"] = JsonValue.CreateStringValue(Convert.ToBase64String(File_bytes));
                                                        files["FileExtension"] = JsonValue.CreateStringValue(fileExtension.TrimStart('.').ToLower());
                                                        files["FilePath"] = JsonValue.CreateStringValue(filepath);
                                                        files["IsValid"] = JsonValue.CreateBooleanValue(true);
                                                        files["ErrorMessage"] = JsonValue.CreateStringValue("Success");
                                                        dataList.Add(files);
                                                    }
                                                    else
                                                    {
                                                        files["FileName"] = JsonValue.CreateStringValue(fileName);
                                                        files["File"] = JsonValue.CreateStringValue(Convert.ToBase64String(File_bytes));
                                                        files["FileExtension"] = JsonValue.CreateStringValue(fileExtension.TrimStart('.').ToLower());
                                                        files["FilePath"] = JsonValue.CreateStringValue(filepath);
                                                        files["IsValid"] = JsonValue.CreateBooleanValue(false);
                                                        files["ErrorMessage"] = JsonValue.CreateStringValue("Error_Max_Size");
                                                        dataList.Add(files);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                files["FileName"] = JsonValue.CreateStringValue(fileName);
                                                // The file is not read in this branch, so no bytes go with it.
                                                files["File"] = JsonValue.CreateStringValue("");
                                                files["FileExtension"] = JsonValue.CreateStringValue(fileExtension.TrimStart('.').ToLower());
                                                files["FilePath"] = JsonValue.CreateStringValue(filepath);
                                                files["IsValid"] = JsonValue.CreateBooleanValue(false);
                                                files["ErrorMessage"] = JsonValue.CreateStringValue("Error_in_Format");
                                                dataList.Add(files);
                                            }
                                        }
                                    }

                                    // Count goes up for every item, matched or not, which is what
                                    // makes the cap positional.
                                    Count++;
                                }
                            }


                            // Only reached when every clipboard read succeeds; after a failure
                            // above, the catch answers with the empty defaults.
                            Response_getClipbardFromWindows["operation"] = JsonValue.CreateStringValue("Response_getClipboardFromWindows");

                            
                            // The files array is stored as a JSON string inside data, and data
                            // itself is stored as a string at the next step. The page therefore
                            // has to parse data and then files again.
                            data["files"] = JsonValue.CreateStringValue(dataList.ToString());
                            data["html"]=JsonValue.CreateStringValue(htmlContent.ToString());
                            data["text"] = JsonValue.CreateStringValue(plainText.ToString());


                            Response_getClipbardFromWindows["data"] = JsonValue.CreateStringValue(data.ToString());

                            // The message goes to the page through the web-message channel, which
                            // is turned on in WebView2_Initialized.
                            coreWebView2.PostWebMessageAsJson(Response_getClipbardFromWindows.ToString());
                        }
                        catch (Exception ex)
                        {
                            // In this case the reply still goes out with the operation name the
                            // page expects, so the page always gets one answer per request once
                            // the limits object is reached.
                            Logger.Error(Evdeza.Logging.LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(ResponseClipboardDataToWeb Method: " + ex.Message);
                            Response_getClipbardFromWindows["operation"] = JsonValue.CreateStringValue("Response_getClipboardFromWindows");
                            Response_getClipbardFromWindows["data"] = JsonValue.CreateStringValue(data.ToString());
                            coreWebView2.PostWebMessageAsJson(Response_getClipbardFromWindows.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures before the inner try, such as a missing "files" key, are only logged,
                // and no message is posted to the page.
                Logger.Error(Evdeza.Logging.LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(ResponseClipboardDataToWeb Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Keeps only the first html element of the clipboard HTML and drops anything before or
        /// after it. Returns an empty string when there is no element and returns the input
        /// unchanged on an exception.
        /// </summary>
        private string ExtractHtmlElement(string htmlContent)
        {
            try
            {
                string htmlContentOnly = string.Empty;

                // Regex for extracting the HTML content within <html> tags
                string pattern = @"<html.*?>(.*?)<\/html>";

                RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
                // Singleline lets the lazy groups run across line breaks, and IgnoreCase accepts
                // <HTML>. The match runs from the first opening tag to the first closing tag after
                // it.
                Match htmlMatch = Regex.Match(htmlContent, pattern, options);

                if (htmlMatch.Success)
                {
                    htmlContentOnly = htmlMatch.Groups[1].Value;
                    // The element is rebuilt with a bare <html> tag, so any attributes on the
                    // original opening tag are lost.
                    htmlContentOnly = "<html>" + htmlContentOnly + "</html>";
                }
                else
                {
                    // This only writes to the console. The caller gets the empty string set above.
                    Console.WriteLine("No HTML content found.");
                }

                return htmlContentOnly;
            }
            catch (Exception ex)
            {
                Logger.Error(Evdeza.Logging.LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(ExtractHtmlElement Method: " + ex.Message);
                // On error the full original text is returned, not an empty string, so the caller
                // still has something to send.
                return htmlContent;
            }
        }

        #endregion

        #region "Reopen the Tabs"

        /// <summary>
        /// Reopens the newest entry of the stored recently-closed list as a tab and saves the list
        /// again without that entry.
        /// </summary>
        public void OpenRecentlyClosedTab()
        {
            try
            {
                // A null or empty list leaves the method with nothing opened.
                List<string>? closedTabs = ShowCommonUtil.GetRecentlyClosedTabs();

                if (closedTabs != null && closedTabs.Count > 0)
                {
                    // The newest entry is taken to be the last one in the list.
                    var lastClosed = closedTabs.Last();

                    // Assigned before CreatingTabViewUI and ListingPageUIFunctionality are called.
                    PrimaryUrl = lastClosed;

                    CreatingTabViewUI();
                    ListingPageUIFunctionality();

                    // The entry is removed only after the tab has been built, so if building
                    // throws, the stored list stays unchanged.
                    closedTabs.RemoveAt(closedTabs.Count - 1);

                    // The stored list is cleared and then filled again from the remaining entries,
                    // in their existing order, with one TabClosed call each.
                    ShowCommonUtil.ClearRecentlyClosedTabs();

                    foreach (var tab in closedTabs)
                    {
                        ShowCommonUtil.TabClosed(tab);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(Evdeza.Logging.LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(OpenRecentlyClosedTab Method: " + ex.Message);
            }
        }

        #endregion

        #region "WebView Menu Options"

        /// <summary>
        /// Empties the local-data folder webViewTemdata but keeps the folder itself. Being async
        /// void, callers cannot await the deletion or see when it ends.
        /// </summary>
        private async void Action_clearImportData()
        {
            try
            {
                // OpenIfExists creates the folder when it is missing, so the path is always
                // returned and an empty folder is left behind.
                var localFolderPath = (await ApplicationData.Current.LocalFolder.CreateFolderAsync("webViewTemdata", CreationCollisionOption.OpenIfExists)).Path;

                if (!string.IsNullOrEmpty(localFolderPath))
                {
                    // Files at the top level are deleted first, then each subfolder with
                    // everything in it. If one delete fails, the loop stops, and what was already
                    // deleted stays deleted.
                    if (Directory.Exists(localFolderPath))
                    {
                        // Deleting all files and Folders in the webViewTemdata folder.
                        foreach (string file in Directory.GetFiles(localFolderPath))
                        {
                            System.IO.File.Delete(file);
                        }

                        foreach (string directory in Directory.GetDirectories(localFolderPath))
                        {
                            Directory.Delete(directory, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(Evdeza.Logging.LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(Action_clearImportData Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Only the page in the first tab is told. If that tab's content is not a Grid whose first
        /// child is a WebView2, nothing happens.
        /// </summary>
        public void ImportPresentationClick()
        {
            try
            {
                if (TabViewList.FirstOrDefault()?.DataContent is Grid grid)
                {
                    if (grid.Children.FirstOrDefault() is WebView2 webview)
                    {
                        webview.Focus(FocusState.Programmatic);

                        // Marks the request as coming from the menu and not from a file
                        // association, so no root file path is given.
                        JsonObject Response_CheckImportMenu = new()
                        {
                            ["importMenuClicked"] = JsonValue.CreateBooleanValue(true),
                            ["fileAssociate"] = JsonValue.CreateBooleanValue(false),
                            ["rootDirectoryFilePath"] = JsonValue.CreateStringValue("")
                        };

                        // Unlike the clipboard reply, data here is a nested JSON object, not a
                        // string.
                        JsonObject Response_Obj = new()
                        {
                            ["operation"] = JsonValue.CreateStringValue("Action_checkForNativeImport"),
                            ["data"] = Response_CheckImportMenu
                        };

                        webview.CoreWebView2.PostWebMessageAsJson(Response_Obj.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(Evdeza.Logging.LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(ImportPresentationClick Method: " + ex.Message);
            }
        }


        #endregion

        #region "Quit the Application"

        #endregion

        #region "MultiWindow"

        /// <summary>
        /// Closes the presentation, Twitter and version windows held by the given tab. All of them
        /// run inside one try, so an exception while closing one window leaves the rest open.
        /// </summary>
        public void closeMultiWindow_child(TabViewModel args)
        {
            try
            {
                if (args.PresentationWindowList != null && args.PresentationWindowList.Count > 0)
                {
                    // ToList makes a copy, so the loop keeps going even if a window's close
                    // handling changes the original list.
                    args.PresentationWindowList.ToList().ForEach(x =>
                    {
                        x.CurrentWindow.Close();
                    });
                }
                if (args.TwitterWindowList != null && args.TwitterWindowList.Count > 0)
                {
                    args.TwitterWindowList.ToList().ForEach(x =>
                    {
                        x.CurrentWindow.Close();
                    });
                }
                if (args.VersionWindowList != null && args.VersionWindowList.Count > 0)
                {
                    args.VersionWindowList.ToList().ForEach(x =>
                    {
                        x.CurrentWindow.Close();
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Error(Evdeza.Logging.LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(closeMultiWindow_child Method: " + ex.Message);
            }
        }

        #endregion

        #region "WebView2 Auto Completion Event & Initial Source"

        /// <summary>
        /// Runs when the WebView2 core is ready. It sets the user agent, the virtual host mappings,
        /// the event handlers and the settings, in that order.
        /// </summary>
        private void WebView2_Initialized(WebView2 sender, CoreWebView2InitializedEventArgs initArgs)
        {
            sender.Focus(FocusState.Programmatic);

            // The stored APP_Version is placed between the parentheses of the user-agent tag.
            string? appVersion = Convert.ToString(ShowCommonUtil.GetValueFromLocalSettings("APP_Version"));

            string currentUserAgent = sender.CoreWebView2.Settings.UserAgent;

            // A user agent that already carries the ShowUWP tag is left as it is, so the tag is
            // not added a second time.
            if (currentUserAgent.Contains("ShowUWP"))
            {
                sender.CoreWebView2.Settings.UserAgent = currentUserAgent;
            }
            else
            {

                string newUserAgent = "";

                // Both build types get the same suffix: the current user agent followed by "
                // ShowUWP(", the version, and ")ShowJRE".
                if (isStoreBuild)
                {
                    newUserAgent = sender.CoreWebView2.Settings.UserAgent + " ShowUWP(" + appVersion + ")ShowJRE";
                }
                else
                {
                    newUserAgent = sender.CoreWebView2.Settings.UserAgent + " ShowUWP(" + appVersion + ")ShowJRE";
                }

                sender.CoreWebView2.Settings.UserAgent = newUserAgent; // Append the custom part
            }

            // Pages can load files from ImageFolder through the host name "local" and files from
            // VirtualHostFolder through the second host name, with access allowed for each.
            sender.CoreWebView2.SetVirtualHostNameToFolderMapping("local", ImageFolder.Path, CoreWebView2HostResourceAccessKind.Allow);
            sender.CoreWebView2.SetVirtualHostNameToFolderMapping("showWindowsVirtualHostFolderAccess", VirtualHostFolder, CoreWebView2HostResourceAccessKind.Allow);

            sender.CoreWebView2.DocumentTitleChanged += this.CoreWebView2_DocumentTitleChanged;
            sender.CoreWebView2.NavigationStarting += this.CoreWebView2_NavigationStarting;
            sender.CoreWebView2.NavigationCompleted += this.CoreWebView2_NavigationCompleted;
            sender.CoreWebView2.PermissionRequested += this.CoreWebView2_PermissionRequested;
            sender.CoreWebView2.SourceChanged += this.CoreWebView2_SourceChanged;
            // Developer tools, zoom, swipe navigation, the status bar and the default context menu
            // are turned off. Script dialogs stay enabled.
            sender.CoreWebView2.Settings.AreDevToolsEnabled = false;
            sender.CoreWebView2.Settings.IsZoomControlEnabled = false;
            sender.CoreWebView2.Settings.IsPinchZoomEnabled = false;
            sender.CoreWebView2.Settings.IsSwipeNavigationEnabled = false;
            sender.CoreWebView2.Settings.IsStatusBarEnabled = false;
            sender.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
            sender.CoreWebView2.Settings.AreDefaultScriptDialogsEnabled = true;
            // Needed for WebMessageReceived below and for the PostWebMessageAsJson replies sent by
            // the methods above.
            sender.CoreWebView2.Settings.IsWebMessageEnabled = true;
            sender.CoreWebView2.NewWindowRequested += this.CoreWebView2_NewWindowRequested;
            sender.CoreWebView2.WebMessageReceived += this.WebMessageReceived;
            sender.CoreWebView2.ContainsFullScreenElementChanged += this.FullScreenMode;
            sender.CoreWebView2.WindowCloseRequested += this.CoreWebView2_WindowCloseRequested;
        }

        #endregion
    }
}
