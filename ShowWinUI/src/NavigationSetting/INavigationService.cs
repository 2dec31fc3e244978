/*
 * Declares page navigation over a Frame handed in by Initialize, plus back navigation.
 */
using System;
using Microsoft.UI.Xaml.Controls;


namespace ShowWinUI.NavigationSetting
{
    public interface INavigationService
    {
        void Initialize(Frame frame);
        void Navigate(Type pageType, object parameter = null);
        void GoBack();
        bool CanGoBack { get; }
    }
}
