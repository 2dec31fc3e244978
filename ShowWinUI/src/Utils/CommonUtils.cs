/*
 * Internal class in ShowWinUI.Utils that declares no members at all.
 */
namespace ShowWinUI.Utils
{
    internal class CommonUtils
    {
    }
}
