/*
 * Compile-time constants for service addresses. UseIDC picks between the local and IDC server
 * pairs for AcclUrl and PreFectingUrl; because these are const, their values are copied into the
 * code that uses them when it compiles, so changing a flag needs that code rebuilt.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Newtonsoft.Json.Linq;
using ShowWinUI.Model;
using Windows.Storage;

namespace ShowWinUI.Utils
{
    public class UrlList
    {
        public const bool UseIDC = true;
        public const bool UseStoreBuild = false;
        public const bool UseTrace = false;
        public const bool DeveloperMode = false;

        private const string AcclServer_Local = "https://showweb.local.vendor.example/show/appinitialize";
        private const string PreFecting_Local = "https://showweb.local.vendor.example/show/appinitialize";
        private const string AcclServer_IDC = "https://show.vendor.example/show/appinitialize";
        private const string PreFecting_IDC = "https://show.vendor.example/show/appinitialize";

        /// <summary>
        /// With UseIDC true, both AcclUrl and PreFectingUrl resolve to the IDC appinitialize
        /// address.
        /// </summary>
        public const string AcclUrl = UseIDC == true ? AcclServer_IDC : AcclServer_Local;
        public const string PreFectingUrl =
            UseIDC == true ? PreFecting_IDC : PreFecting_Local;
        public const string HelpUrl = "https://help.vendor.example/portal/en/kb/show/web-app";
        public const string AboutUrl = "https://www.vendor.example/show/";
        public const string ReportUrl = "https://www.vendor.example/show/";
    }
}
