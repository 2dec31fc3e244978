using Microsoft.UI.Xaml.Media;

namespace ShowWinUI.CustomControls
{
    public class CustomGrid : Microsoft.UI.Xaml.Controls.Grid
    {
        //If not using value cursor pointer only appears when this happens
        public void ChangeCursor(Microsoft.UI.Input.InputCursor cursor)
        {
            // ProtectedCursor is only settable from a subclass, which is why this wrapper exists.
            ProtectedCursor = cursor;
        }
    }
}
