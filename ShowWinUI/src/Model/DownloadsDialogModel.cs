/*
 * Bindable state for one download entry: its name, file path, progress value and total size. Each
 * setter stores the value and calls BaseClass's RaisePropertyChanged with the property name as a
 * string literal, even when the value is unchanged.
 */
using Microsoft.UI.Xaml;
using ShowWinUI.Base;

namespace ShowWinUI.Model
{
    public class DownloadsDialogModel : BaseClass
    {
        private string name, filePath;
        private double downloadingValue;
        private double totalMegaBytesValue;

        public string Name
        {
            get { return name; }
            set 
            { 
                name = value;
                // These literal names must match the property names exactly, or bound views will
                // not refresh.
                RaisePropertyChanged("Name");
            }
        }

        public string FilePath
        {
            get { return filePath; }
            set 
            { 
                filePath = value;
                RaisePropertyChanged("FilePath");
            }
        }

        public double DownloadingValue
        {
            get 
            {
                return downloadingValue; 
            }
            set 
            {
                downloadingValue = value;
                RaisePropertyChanged("DownloadingValue");
            }
        }

        public double TotalMegaBytesValue
        {
            get 
            { 
                return totalMegaBytesValue; 
            }
            set 
            {
                totalMegaBytesValue = value;
                RaisePropertyChanged("TotalMegaBytesValue");
            }
        }
    }
}
