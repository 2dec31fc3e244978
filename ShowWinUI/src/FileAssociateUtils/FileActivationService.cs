/*
 * Receives app activation arguments. When they describe a file activation that carries
 * FileActivatedEventArgs with at least one file, it raises FilesReceived with those same
 * arguments. The single instance is created by ServiceHost, so ServiceHost.Initialize must run
 * before Instance is read. Exceptions from reading the arguments and from event subscribers are
 * caught and logged, not rethrown.
 */
using Microsoft.UI.Windowing;
using Microsoft.Win32;
using ShowWinUI.Helper;
using ShowWinUI.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.UI.Dispatching;
using Microsoft.Windows.AppLifecycle;
using Windows.ApplicationModel.Activation;
using Windows.Storage;
using WinRT.Interop;
using Evdeza.Logging;

namespace ShowWinUI.FileAssociateUtils
{
    public sealed class FileActivationService
    {
        /// <summary>
        /// Reading this before ServiceHost.Initialize throws InvalidOperationException, passed
        /// through from ServiceHost.Instance.
        /// </summary>
        public static FileActivationService Instance => ServiceHost.Instance.FileActivationService;

        private static Evdeza.Logging.Logger.ILogger Logger = LogManager.GetLogger();
        /// <summary>
        /// The constructor is internal, so only code in this assembly, here ServiceHost, can create
        /// the service.
        /// </summary>
        internal FileActivationService()
        {
        }

        internal void ProcessActivation(AppActivationArguments args)
        {
            if (args == null)
                return;

            try
            {
                // Every activation kind other than File is ignored without logging.
                if (args.Kind == ExtendedActivationKind.File)
                {
                    // This is the primary way for file activation
                    if (args.Data is FileActivatedEventArgs fileArgs)
                    {
                        var storageItems = new List<string>();

                        // A file activation with zero files raises no event.
                        if (fileArgs.Files.Count > 0)
                        {
                            // Process the file(s)
                            OnFilesReceived(fileArgs);
                        }
                    }
                    else
                    {
                        try
                        {
                            _ = args.Data;
                        }
                        catch (Exception e)
                        {
                            Logger?.Error(LogManager.GetCallerInfo(), $"Error in ProcessActivation fallback error:(FileActivationService.Cs: {e.Message}");
                        }

                    }
                }
            }

            catch (Exception e)
            {
                Logger?.Error(LogManager.GetCallerInfo(), $"Error in ProcessActivation(FileActivationService.Cs: {e.Message}");
            }
        }

        //Method to delegate the files
        private void OnFilesReceived(FileActivatedEventArgs files)
        {
            try
            {
                // Handlers run synchronously on the calling thread. If one handler throws, the
                // handlers after it are not called, and the exception is logged here.
                FilesReceived?.Invoke(this, files);
            }
            catch (Exception e)
            {
                Logger?.Error(LogManager.GetCallerInfo(), $"Error in OnFilesReceived(FileActivationService.Cs: {e.Message}");
            }
        }
        /// <summary>
        /// Nothing is queued, so a subscriber that attaches after ProcessActivation has run misses
        /// that activation.
        /// </summary>
        public event EventHandler<FileActivatedEventArgs> FilesReceived;

    }
}
