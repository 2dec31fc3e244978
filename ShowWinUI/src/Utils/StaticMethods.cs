using System;
using Windows.Storage;

namespace ShowWinUI.Utils
{
    public static class StaticMethods
    {
        /// <summary>
        /// A file the import can convert: it has a path on disk and the .pptx extension that the
        /// import picker offers for conversion.
        /// </summary>
        public static bool IsValidFile(StorageFile storageFile)
        {
            return storageFile != null && !string.IsNullOrEmpty(storageFile.Path)
                && string.Equals(System.IO.Path.GetExtension(storageFile.Path), ".pptx", StringComparison.OrdinalIgnoreCase);
        }
    }
}
