/*
 * Holds two app-wide shared objects, an observable list of TabViewModel items and a Grid, each
 * created once when the type initializes. The setters swap the instance, so code still holding the
 * old collection or grid keeps seeing that one.
 */
using Microsoft.UI.Xaml.Controls;
using Newtonsoft.Json.Linq;
using ShowWinUI.Model;
using System.Collections.ObjectModel;

namespace ShowWinUI.Utils
{
    public static class StaticCollection
    {
        private static ObservableCollection<TabViewModel> tabviewList = new ObservableCollection<TabViewModel>();
        private static Grid staticGrid = new Grid();

        public static ObservableCollection<TabViewModel> TabviewList
        {
            get { return tabviewList; }
            set { tabviewList = value; }
        }

        public static Grid StaticGrid
        {
            get { return staticGrid; }
            set { staticGrid = value; }
        }
    }

}
