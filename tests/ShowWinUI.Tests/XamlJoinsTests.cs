/*
 * Reads the app's XAML pages as XML and uses reflection to check two things. Every event attribute
 * must name a method on the page's class. Each menu item that shares the common click handler must
 * carry a CommandParameter.
 */
using System.Reflection;
using System.Xml.Linq;
using ShowWinUI.View;
using Xunit;

namespace ShowWinUI.Tests
{
    /// <summary>
    /// Off Windows the XAML compiler does not run, so nothing else checks that what the pages
    /// wire up exists: these read the pages as the XAML compiler would.
    /// </summary>
    public class XamlJoinsTests
    {
        private static readonly XNamespace Ui = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        /// <summary>
        /// Walks up from the test output folder to the folder that holds the solution file, then
        /// reads the page from the app's source tree.
        /// </summary>
        private static XDocument LoadPage(string relativePath)
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "ShowWinUI.sln")))
                dir = dir.Parent;
            return XDocument.Load(Path.Combine(dir.FullName, "ShowWinUI", "src", relativePath));
        }

        /// <summary>
        /// Elements in the default namespace are looked up in Microsoft.UI.Xaml.Controls, then in
        /// Microsoft.UI.Xaml. A "using:" namespace is looked up in the WinUI assembly, then in the
        /// app's. An unknown element gives null, and its attributes go unchecked.
        /// </summary>
        private static Type ElementType(XName name)
        {
            if (name.Namespace == Ui)
            {
                var controls = typeof(Microsoft.UI.Xaml.Controls.Button).Assembly;
                return controls.GetType("Microsoft.UI.Xaml.Controls." + name.LocalName) ?? controls.GetType("Microsoft.UI.Xaml." + name.LocalName);
            }
            string ns = name.NamespaceName.Replace("using:", "");
            return typeof(Microsoft.UI.Xaml.Controls.Button).Assembly.GetType(ns + "." + name.LocalName)
                ?? typeof(HomeView).Assembly.GetType(ns + "." + name.LocalName);
        }

        [Theory]
        [InlineData("View/HomeView.xaml", typeof(HomeView))]
        [InlineData("View/AppWindowPage.xaml", typeof(AppWindowPage))]
        [InlineData("View/LoginPage.xaml", typeof(LoginPage))]
        public void EveryEventHandlerThePageNamesExists(string page, Type pageType)
        {
            foreach (var element in LoadPage(page).Descendants())
            {
                Type type = ElementType(element.Name);
                // Only unprefixed attributes are checked; x:Name and other prefixed attributes are
                // never event names.
                foreach (var attribute in element.Attributes().Where(a => a.Name.Namespace == XNamespace.None))
                {
                    // An attribute counts as a handler only when the element's type declares an
                    // event of that name. The handler may be public or not, but must be an
                    // instance method.
                    if (type?.GetEvent(attribute.Name.LocalName) != null)
                        Assert.True(pageType.GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null,
                            $"{page}: {element.Name.LocalName}.{attribute.Name.LocalName} names {attribute.Value}, which {pageType.Name} lacks");
                }
            }
        }

        [Fact]
        public void EveryMenuItemOnTheSharedHandlerCarriesItsCommand()
        {
            var items = LoadPage("View/HomeView.xaml").Descendants(Ui + "MenuFlyoutItem")
                .Where(item => (string)item.Attribute("Click") == "MenuFlyoutItem_Click").ToList();

            // Guards against an empty selection, which would let Assert.All pass with nothing
            // checked.
            Assert.NotEmpty(items);
            Assert.All(items, item => Assert.False(string.IsNullOrEmpty((string)item.Attribute("CommandParameter")), (string)item.Attribute("Text")));
        }
    }
}
