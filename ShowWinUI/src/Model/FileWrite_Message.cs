using System;

namespace ShowWinUI.Model
{
    /// <summary>
    /// Data model for writing a file
    /// </summary>
    public class FileWrite_Message
    {
        /// <summary>
        /// Action to write/read the file
        /// </summary>
        public string? action { get; set; }
        /// <summary>
        /// Key passed to write the file
        /// </summary>
        public string? key { get; set; }
        // Value to write to the file
        public string? value { get; set; }
    }
}
