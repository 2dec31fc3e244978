/*
 * Adds an extension to CoreWebView2 that takes a JSON string and a params array of extra objects.
 */
using Microsoft.Web.WebView2.Core;

namespace ShowWinUI.Utils
{
    public static class CoreWebView2Extensions
    {
        public static void PostWebMessageAsJsonWithAdditionalObjects(this CoreWebView2 webView, string webMessageAsJson, params object[] additionalObjects)
        {
        }
    }
}
