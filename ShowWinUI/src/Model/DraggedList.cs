using System;

namespace ShowWinUI.Model
{
    /// <summary>
    /// Data model for dragged files
    /// </summary>
    public class DraggedList : ShowWinUI.Base.BaseClass
    {
        /// <summary>
        /// All string properties start null. Setters call RaisePropertyChanged on every assignment,
        /// whether the value changed or not.
        /// </summary>
        private string? uniqueId;
        /// <summary>
        /// Unique ID assigned to the dragged files
        /// </summary>
        public string? UniqueId
        {
            get { return this.uniqueId; }
            set
            {
                this.uniqueId = value;
                this.RaisePropertyChanged("UniqueId");
            }
        }

        /// <summary>
        /// Defaults to false, so a new instance reads as invalid until it is set.
        /// </summary>
        private bool isValid;
        /// <summary>
        /// Predicate to determine whether the dragged file is valid or not
        /// </summary>
        public bool IsValid
        {
            get { return this.isValid; }
            set
            {
                this.isValid = value;
                this.RaisePropertyChanged("IsValid");
            }
        }

        private string? errorMessage;
        /// <summary>
        /// Error message caused during a drag and drop
        /// </summary>
        public string? ErrorMessage
        {
            get { return this.errorMessage; }
            set
            {
                this.errorMessage = value;
                this.RaisePropertyChanged("ErrorMessage");
            }
        }

        private string? _fileExtension;
        /// <summary>
        /// extension of the dragged file
        /// </summary>
        public string? FileExtension
        {
            get { return this._fileExtension; }
            set
            {
                this._fileExtension = value;
                this.RaisePropertyChanged("FileExtension");
            }
        }

        private string? _filePath;
        /// <summary>
        /// Location of the dragged file
        /// </summary>
        public string? FilePath
        {
            get { return this._filePath; }
            set
            {
                this._filePath = value;
                this.RaisePropertyChanged("FilePath");
            }
        }

        private string? _fileName;
        /// <summary>
        /// Name of the dragged file
        /// </summary>
        public string? FileName
        {
            get { return this._fileName; }
            set
            {
                this._fileName = value;
                this.RaisePropertyChanged("FileName");
            }
        }

        /// <summary>
        /// The literal passed to RaisePropertyChanged repeats the spelling Stroragefile exactly, so
        /// a rename has to change both.
        /// </summary>
        private string? stroragefile;
        /// <summary>
        /// Location of the file in storage
        /// </summary>
        public string? Stroragefile
        {
            get { return this.stroragefile; }
            set
            {
                this.stroragefile = value;
                this.RaisePropertyChanged("Stroragefile");
            }
        }
    }
}
