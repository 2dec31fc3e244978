/*
 * Wraps one Frame for page navigation. Initialize must run first; until then Navigate does nothing
 * through the null-conditional call, CanGoBack reports false, and so GoBack does nothing too.
 */
using System;
using Microsoft.UI.Xaml.Controls;

namespace ShowWinUI.NavigationSetting
{
    public class NavigationService : INavigationService
    {
        private Frame _frame;

        public void Initialize(Frame frame)
        {
            _frame = frame;
        }

        public void Navigate(Type pageType, object parameter = null)
        {
            _frame?.Navigate(pageType, parameter);
        }

        public void GoBack()
        {
            if (CanGoBack)
                _frame.GoBack();
        }

        public bool CanGoBack => _frame?.CanGoBack ?? false;
    }
}
