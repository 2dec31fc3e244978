namespace ShowWinUI.Model
{
    /// <summary>
    /// Data model for TopBar options
    /// </summary>
    public class TopBarOptions
    {
        /// <summary>
        /// These are public fields, not properties. Newtonsoft.Json maps them by default, but
        /// System.Text.Json skips fields unless IncludeFields is set.
        /// </summary>
        public string undo;
        public string redo;
        public string zoom;
        public string duplicate;
        public string delete;
        public string copy;
        public string cut;
        public string paste;
    }
}
