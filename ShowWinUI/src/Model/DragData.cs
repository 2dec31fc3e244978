namespace ShowWinUI.Model
{
    /// <summary>
    /// Data model for storing drag data used for invali files
    /// </summary>
    public class DragData : ShowWinUI.Base.BaseClass
    {
        private string? uniqueId;
        /// <summary>
        /// Unique ID assigned to the drag data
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
        /// The array is stored by reference. Changing its bytes in place skips
        /// RaisePropertyChanged, which only runs when a new array is assigned.
        /// </summary>
        private byte[]? data;
        /// <summary>
        /// Raw data of the dragged data
        /// </summary>
        public byte[]? Data
        {
            get { return this.data; }
            set
            {
                this.data = value;
                this.RaisePropertyChanged("Data");
            }
        }
    }
}
