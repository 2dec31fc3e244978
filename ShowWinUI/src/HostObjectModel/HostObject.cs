/*
 * Plain data holders that web content in a web view can reach: AllowForWeb lets a WinRT object be
 * projected to script, and ComVisible with an AutoDual class interface exposes the public
 * properties through COM. HostObject is empty. draggedData pairs an id string with a data string.
 * Model carries a file's type, extension, path and name together with a random-access stream. No
 * setter here validates input or raises change notifications, so readers must expect null until
 * values are assigned.
 */
using System.Runtime.InteropServices;
using Windows.Foundation.Metadata;
namespace ShowWinUI.HostObjectModel
{
    public class HostObject
    {
    }

    [AllowForWeb]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public sealed class draggedData
    {
        string uniqueId;
        public string UniqueId
        {
            get { return uniqueId; }
            set { uniqueId = value; }
        }
        string data;
        public string Data
        {
            get { return data; }
            set { data = value; }
        }
    }

    [AllowForWeb]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public sealed class Model
    {
        public Model()
        { }
        string _fileType, _fileExtension, _filePath, _fileName;
        /// <summary>
        /// Holds whatever stream the caller assigns; Model never opens, reads or disposes it
        /// itself.
        /// </summary>
        Windows.Storage.Streams.IRandomAccessStream stroragefile;

        public string FileType
        {
            get
            {
                return _fileType;
            }
            set
            {
                _fileType = value;
            }
        }


        public string FileExtension
        {
            get { return _fileExtension; }
            set
            {
                _fileExtension = value;
            }
        }

        public string FilePath
        {
            get
            {
                return _filePath;
            }
            set
            {
                _filePath = value;
            }
        }

        public string FileName
        {
            get
            {
                return _fileName;
            }
            set { _fileName = value; }
        }

        public Windows.Storage.Streams.IRandomAccessStream Stroragefile
        {
            get
            {
                return stroragefile;
            }
            set
            {
                stroragefile = value;
            }
        }
    }
}
