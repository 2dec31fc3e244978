using System;
using ShowWinUI.Util;

namespace ShowWinUI.Model
{
    /// <summary>
    /// Data model for TabView that was last saved when the app is closed, for the feature "Reopen the last closed window"
    /// </summary>
    public class LastSavedTabViewList: ShowWinUI.Base.BaseClass
    {
        /// <summary>
        /// Every setter calls RaisePropertyChanged on each assignment, even when the value is
        /// unchanged. The property name is passed as a literal, so renaming a property means
        /// updating that literal too.
        /// </summary>
        private string url;
        /// <summary>
        /// Url of the tab
        /// </summary>
        public string Url
        {
            get { return this.url; }
            set
            {
                this.url = value;
                this.RaisePropertyChanged("Url");
            }
        }
        private bool isOpened;
        /// <summary>
        /// Predicate to determine if the tab is currently opened or closed
        /// </summary>
        public bool IsOpened
        {
            get { return this.isOpened; }
            set
            {
                this.isOpened = value;
                this.RaisePropertyChanged("IsOpened");
            }
        }
        private string? _zuid;
        /// <summary>
        /// ZUID of the tab
        /// </summary>
        public string? Zuid
        {
            get { return this._zuid; }
            set
            {
                this._zuid = value;
                this.RaisePropertyChanged("Zuid");
            }
        }
    }
}
