/*
 * Holds the login page's bindable state: a link to the HomeViewModel and a popup URL string, each
 * setter storing the value and raising a change notification under the property's name.
 */
using ShowWinUI.Base;

namespace ShowWinUI.ViewModel
{
    public class LoginPageViewModel : BaseClass
    {
        private HomeViewModel homeViewModel;
        public HomeViewModel HomeViewModel
        {
            get => homeViewModel;
            set
            {
                homeViewModel = value;
                RaisePropertyChanged("HomeViewModel");
            }
        }
        private string currentPopupUrl;
        public string CurrentPopupUrl
        {
            get => currentPopupUrl;
            set
            {
                currentPopupUrl = value;
                RaisePropertyChanged("CurrentPopupUrl");
            }
        }
    }
}
