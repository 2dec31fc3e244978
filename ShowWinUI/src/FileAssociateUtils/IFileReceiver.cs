using Windows.ApplicationModel.Activation;

namespace ShowWinUI.FileAssociateUtils
{
    public interface IFileReceiver
    {
        /// <summary>
        /// Receives the activation arguments, not bare paths, despite the parameter name.
        /// </summary>
        void ReceiveFiles(FileActivatedEventArgs filePaths);
    }
}
