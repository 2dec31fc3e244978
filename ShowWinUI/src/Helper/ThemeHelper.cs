using Microsoft.UI.Xaml;
using Windows.Storage;

namespace ShowWinUI.Helper
{
    /// <summary>
    /// Declares an empty class with only a parameterless constructor.
    /// </summary>
    public class ThemeHelper
    {
        public ThemeHelper()
        {
        }
    }
}
