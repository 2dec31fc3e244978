/*
 * Exposes state and clipboard readers to page script as a host object. The app fills plain
 * properties such as Name, TabID, DraggedData and CreatorData, and the page reads them or calls
 * the methods. The clipboard methods read the system clipboard synchronously, blocking on each
 * async call with Result, and return JSON strings or raw text. Image bytes do not travel in the
 * JSON: they come back as base64 through GetClipboardImage, after GetImageByteClipboardData has
 * run. Each clipboard method wraps its reads in a catch-all and returns a default or partial
 * result instead of throwing.
 */
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Imaging;
using System;
using System.Collections.Generic;
using System.Drawing;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Windows.ApplicationModel.DataTransfer;
using Windows.Data.Json;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Storage;
using Windows.Storage.Streams;
using Microsoft.Web.WebView2.Core;
using System.Linq;
using Windows.Graphics.Imaging;

using System.Runtime.InteropServices.WindowsRuntime;

using System.Text.Json;
using System.Text.RegularExpressions;

namespace ShowWinUI.HostObjectModel
{
    /// <summary>
    /// These attributes make the class visible to web content and to COM clients with a dual
    /// interface, so its public members can be called from page script once the host registers an
    /// instance.
    /// </summary>
    [Windows.Foundation.Metadata.AllowForWeb]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public sealed class WebViewBridge
    {
#pragma warning disable 0414
        private string name;
        private string tabID;

#pragma warning restore 0414

        public string Name { get => name; set => name = value; }
        public string TabID { get => tabID; set => tabID = value; }

        /// <summary>
        /// DraggedData is the list that GetDraggedItem searches by UniqueId, and it must be
        /// assigned before that method is called.
        /// </summary>
        private IList<draggedData> draggedData;
        private string draggedjson;
        public IList<draggedData> DraggedData { get => this.draggedData; set => this.draggedData = value; }

        public string DraggedJson { get => draggedjson; set => draggedjson = value; }
        private string creatorData;
        public string CreatorData { get => creatorData; set => creatorData = value; }

        /// <summary>
        /// Returns the same array reference it receives, unchanged. WriteOnlyArray marks the
        /// parameter as a WinRT array that the callee fills.
        /// </summary>
        public byte[] callers([WriteOnlyArray] byte[] address)
        {
            return address;

        }


        /// <summary>
        /// Holds the stream opened for the last image that GetImageByteClipboardData read. It keeps
        /// that value after the method returns, until the next image read replaces it.
        /// </summary>
        private IRandomAccessStream file;

        public IRandomAccessStream File { get => file; set => file = value; }

        private IList<Model> storageFile;
        public IList<Model> StorageFile { get => storageFile; set => storageFile = value; }



        /// <summary>
        /// Does a linear scan and returns the Data of the first entry whose UniqueId equals id. It
        /// returns null when nothing matches. A null DraggedData makes the foreach throw
        /// NullReferenceException.
        /// </summary>
        public string GetDraggedItem(string id)
        {
            foreach (var drag in DraggedData)
            {
                if (drag.UniqueId == id)
                {
                    return drag.Data;

                }
            }
            return null;
        }
        private string getClipboardImage;

        /// <summary>
        /// Carries the base64 text of the last clipboard image to script. GetImageByteClipboardData
        /// clears it at the start of each call, so a call that finds no image leaves it empty
        /// rather than holding an older image.
        /// </summary>
        public string GetClipboardImage
        {

            get => getClipboardImage;
            set => getClipboardImage = value;

        }


        /// <summary>
        /// fetchs single image from system clipboard
        /// </summary>
        /// <returns>
        /// Returns a JSON object containing the image file name and extension if image exist, otherwise returns a JSON object marked as not valid.
        /// </returns>
        public string GetImageByteClipboardData()
        {
            // The reset comes before the try, so even a call that fails inside the try ends with
            // an empty GetClipboardImage.
            GetClipboardImage = "";
            var jsonResult = new JsonObject();
            try
            {
                // These defaults, with IsValid false and every string empty, are what the caller
                // gets when no image is found or when the read throws.
                jsonResult["IsValid"] = JsonValue.CreateBooleanValue(false);

                jsonResult["FileName"] = JsonValue.CreateStringValue("");
                jsonResult["itemsLength"] = JsonValue.CreateStringValue("");

                jsonResult["FileExtension"] = JsonValue.CreateStringValue("");
                jsonResult["FileType"] = JsonValue.CreateStringValue("");
                jsonResult["FilePath"] = JsonValue.CreateStringValue("");
                jsonResult["File"] = JsonValue.CreateStringValue("");

                var itemCount = "";
                DataPackageView dataPackageView = Clipboard.GetContent();

                if (dataPackageView.Contains(StandardDataFormats.StorageItems))

                {
                    // itemCount is the total number of storage items as a string, not the number
                    // of images. For example, three copied files give "3", even if only one of
                    // them is an image.
                    var storageItems = dataPackageView.GetStorageItemsAsync();
                    itemCount = Convert.ToString(storageItems.AsTask().Result.Count);
                    int loopCount = 0;
                    foreach (IStorageItem item in storageItems.AsTask().Result)
                    {

                        // Only an item whose MIME type starts with "image/" is read. Because the
                        // method returns inside this branch, only the first such item is ever
                        // used. For example, with a .txt file and then a .png file on the
                        // clipboard, the text file is skipped, the png is read, and itemsLength is
                        // "2".
                        if (item is StorageFile file && file.ContentType.StartsWith("image/") && (loopCount == 0))
                        {

                            string fileName = file.Name;
                            string fileExtension = file.FileType;
                            string fileType = file.ContentType;
                            string filePath = file.Path;


                            // The opened stream is kept in File, and its Size sets both the load
                            // count and the length of the byte buffer below.
                            File = file.OpenAsync(FileAccessMode.Read).AsTask().Result;
                            using (DataReader reader = new DataReader(File))
                            {
                                // LoadAsync pulls Size bytes into the reader's buffer. The read is
                                // wrapped in Task.Run and awaited with Result, so this thread
                                // blocks until the load completes.
                                _ = Task.Run(() => reader.LoadAsync((uint)File.Size).AsTask()).Result;
                                // The buffer is exactly the stream length, so ReadBytes fills the
                                // whole array from what was loaded.
                                File_bytes = new byte[(int)File.Size];

                                reader.ReadBytes(File_bytes);
                            }
                            // The image bytes leave through this property as base64 and not
                            // through the JSON, whose "File" field stays empty. Script must read
                            // GetClipboardImage after this call returns.
                            GetClipboardImage = Convert.ToBase64String(File_bytes);

                            //We are construction the JSON object to return for image file data

                            jsonResult = new JsonObject();
                            jsonResult["IsValid"] = JsonValue.CreateBooleanValue(true);
                            jsonResult["itemsLength"] = JsonValue.CreateStringValue(itemCount);

                            jsonResult["FileName"] = JsonValue.CreateStringValue(fileName);
                            jsonResult["FileExtension"] = JsonValue.CreateStringValue(fileExtension);
                            jsonResult["FileType"] = JsonValue.CreateStringValue(fileType);
                            jsonResult["FilePath"] = JsonValue.CreateStringValue(filePath);
                            jsonResult["File"] = JsonValue.CreateStringValue("");

                            loopCount++;
                            return jsonResult.ToString();
                        }

                    }
                }
                // No image was returned, so IsValid stays false. itemsLength is the storage-item
                // count, or "" when the clipboard held no storage items.
                jsonResult["itemsLength"] = JsonValue.CreateStringValue(itemCount);
                return jsonResult.ToString();
            }
            catch
            {
                // An exception thrown before an image was fully read returns the default object
                // built at the start, with itemsLength "".
                return jsonResult.ToString();
            }
        }




        /// <summary>
        /// Image and ImageFile are plain storage set from outside. FileOBJ only returns ImageFile.
        /// </summary>
        private byte[] image;
        public byte[] Image { get => image; set => image = value; }

        /// <summary>
        /// Starts as an empty array and is replaced by each image read, so it always holds the
        /// bytes of the last image read.
        /// </summary>
        private byte[] file_bytes = Array.Empty<byte>();
        public byte[] File_bytes { get => file_bytes; set => file_bytes = value; }

        private object imagefile;
        public object ImageFile { get => imagefile; set => imagefile = value; }

        public object FileOBJ()
        {

            return ImageFile;
        }

        /// <summary>
        /// fetchs html and plaintext clipboard
        /// </summary>
        /// <returns>
        /// Returns a JSON JsonArray containing the html and plaintext content if exists, otherwise returns an empty JSON array.
        /// </returns>
        public string GetTextAndHtmlClipboardData()
        {
            // Create a JsonArray object to hold the output of the function
            var outputJsonArray = new JsonArray();

            // Create a JSON object to hold the temporary result data
            var jsonResult = new JsonObject();

            // The returned array holds at most two entries: HTML first, then plain text. Each
            // entry has IsValid true, the MIME type in "FileExtension" and the content in "File".
            try
            {
                // Set the initial values of the JSON object
                jsonResult["IsValid"] = JsonValue.CreateBooleanValue(false);

                jsonResult["FileName"] = JsonValue.CreateStringValue("");
                jsonResult["itemsLength"] = JsonValue.CreateStringValue("");

                jsonResult["FileExtension"] = JsonValue.CreateStringValue("");
                jsonResult["FileType"] = JsonValue.CreateStringValue("");
                jsonResult["FilePath"] = JsonValue.CreateStringValue("");
                jsonResult["File"] = JsonValue.CreateStringValue("");


                DataPackageView dataPackageView = Clipboard.GetContent();


                string klipboardHTMLContent = "";
                string klipboardTextContent = "";

                // Check if the clipboard contains HTML data
                if (dataPackageView.Contains(StandardDataFormats.Html))
                {

                    klipboardHTMLContent = dataPackageView.GetHtmlFormatAsync().AsTask().Result;
                    if (klipboardHTMLContent != null)
                    {


                        jsonResult = new JsonObject();

                        ExtractHtmlElement(klipboardHTMLContent);

                        jsonResult["IsValid"] = JsonValue.CreateBooleanValue(true);
                        jsonResult["itemsLength"] = JsonValue.CreateStringValue("");

                        jsonResult["FileName"] = JsonValue.CreateStringValue("");
                        jsonResult["FileExtension"] = JsonValue.CreateStringValue("text/html");
                        jsonResult["FileType"] = JsonValue.CreateStringValue("");
                        jsonResult["FilePath"] = JsonValue.CreateStringValue("");
                        // "File" holds the HTML format string exactly as the clipboard returns it,
                        // not the trimmed form that ExtractHtmlElement produces.
                        jsonResult["File"] = JsonValue.CreateStringValue(klipboardHTMLContent);

                        outputJsonArray.Add(jsonResult);
                    }
                }

                // Check if the clipboard contains text data
                if (dataPackageView.Contains(StandardDataFormats.Text))
                {
                    klipboardTextContent = dataPackageView.GetTextAsync().AsTask().Result;
                    if (klipboardTextContent != null)
                    {
                        jsonResult = new JsonObject();

                        jsonResult["IsValid"] = JsonValue.CreateBooleanValue(true);
                        jsonResult["itemsLength"] = JsonValue.CreateStringValue("");

                        jsonResult["FileName"] = JsonValue.CreateStringValue("");
                        jsonResult["FileExtension"] = JsonValue.CreateStringValue("text/plain");
                        jsonResult["FileType"] = JsonValue.CreateStringValue("");
                        jsonResult["FilePath"] = JsonValue.CreateStringValue("");
                        jsonResult["File"] = JsonValue.CreateStringValue(klipboardTextContent);

                        outputJsonArray.Add(jsonResult);
                    }
                }




                // If both formats are present, the result is a two-element array. If neither is
                // present, the result is "[]".
                return outputJsonArray.ToString();
            }
            catch
            {
                // On an exception, the array returns whatever was added before the failure. For
                // example, if reading the text format throws, only the HTML entry is returned.
                return outputJsonArray.ToString();

            }

        }
        /// <summary>
        /// WebClientData and getConfigProperty are plain properties set from outside.
        /// WebClientDataGet returns WebClientData as it stands.
        /// </summary>
        public string WebClientData { get; set; }

        public string getConfigProperty { get; set; }
        public string WebClientDataGet()
        {
            try
            {
                return WebClientData;

            }
            catch
            {
                return WebClientData = "error";
            }
        }

        /// <summary>
        /// Returns the HTML trimmed by ExtractHtmlElement. It returns "" when the clipboard has no
        /// HTML format or when reading throws.
        /// </summary>
        public string GetHtmlClipboardData()
        {

            try
            {

                string klipboardHTMLContent = "";
                DataPackageView dataPackageView = Clipboard.GetContent();
                if (dataPackageView.Contains(StandardDataFormats.Html))
                {
                    klipboardHTMLContent = dataPackageView.GetHtmlFormatAsync().AsTask().Result;
                    if (klipboardHTMLContent != null)
                    {
                        return ExtractHtmlElement(klipboardHTMLContent);
                    }
                }
                return klipboardHTMLContent;
            }


            catch
            {
                return "";

            }
        }

        /// <summary>
        /// Returns the clipboard text as is. It returns "" when there is no text format or when
        /// reading throws.
        /// </summary>
        public string GetTextPlainClipboardData()
        {
            try
            {
                string klipboardTextContent = "";
                DataPackageView dataPackageView = Clipboard.GetContent();

                // Check if the clipboard contains text data
                if (dataPackageView.Contains(StandardDataFormats.Text))
                {
                    klipboardTextContent = dataPackageView.GetTextAsync().AsTask().Result;
                    return klipboardTextContent;
                }

                return klipboardTextContent;
            }
            catch
            {
                return "";

            }

        }
        /// <summary>
        /// Keeps only the first html element of the clipboard HTML.
        /// </summary>
        private string ExtractHtmlElement(string htmlContent)
        {
            // The lazy pattern matches from the first tag that begins "<html" up to the first
            // "</html>". Singleline lets the match span line breaks, and IgnoreCase accepts any
            // letter case. The result is rebuilt with a bare <html> tag, so the opening tag's
            // attributes and any header text outside the tags are dropped. For example,
            // "header<html lang=en><body>x</body></html>" becomes "<html><body>x</body></html>".
            // With no match, the result is an empty string.
            try
            {
                string textContent = string.Empty;

                // Extract the content between the first <html> and </html> tags
                string pattern = @"<html.*?>(.*?)<\/html>";
                RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Singleline;

                Match match = Regex.Match(htmlContent, pattern, options);
                if (match.Success)
                {
                    textContent = match.Groups[1].Value; // Get content between <html> and </html>
                    textContent = @"<html>" + textContent + @"</html>";
                }
                else
                {
                    Console.WriteLine("No HTML content found.");
                }
                return textContent;
            }
            catch
            {

                // If the regex throws, the input is returned unchanged.
                return htmlContent;
            }
        }
    }
}
