using Windows.ApplicationModel.Activation;

namespace ShowWinUI.FileAssociateUtils
{
    public interface IFileReceiver
    {
        /// <summary>
        /// Receives the activation arguments, not bare paths.
        /// </summary>
        void ReceiveFiles(FileActivatedEventArgs fileArgs);
    }
}
