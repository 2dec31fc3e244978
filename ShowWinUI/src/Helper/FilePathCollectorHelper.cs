using System.Collections.Generic;

namespace ShowWinUI.Helper
{
    /// <summary>
    /// Collects file paths and hands them out together as a batch.
    /// </summary>
    public static class FilePathCollectorHelper
    {
        /// <summary>
        /// All access goes through a lock on this list, so Add and GetAndClear can run on different
        /// threads.
        /// </summary>
        private static readonly List<string> _paths = new List<string>();
        public static void Add(string path)
        {
            lock (_paths) { _paths.Add(path); }
        }

        public static string[] GetAndClear()
        {
            lock (_paths)
            {
                // Copy and clear happen under one lock, so a path added concurrently lands in
                // exactly one batch.
                var result = _paths.ToArray();
                _paths.Clear();
                return result;
            }
        }
    }
}
