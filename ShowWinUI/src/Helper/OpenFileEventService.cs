/*
 * Relays a received message string to FileReceived subscribers. When a DispatcherQueue has been
 * supplied through InitializeDispatcher, the event is raised later on that queue's thread.
 * Otherwise it is raised at once on the caller's thread.
 */
using System;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Evdeza.Logging;

namespace ShowWinUI.Helper
{
    public static class OpenFileEventService
    {
        private static DispatcherQueue _dispatcher;
        public static event Action<string> FileReceived;

        public static void InitializeDispatcher(DispatcherQueue dispatcher)
        {
            _dispatcher = dispatcher;
        }

        public static void ReceivedFiles(string message)
        {
            try
            {
                if (_dispatcher != null)
                {
                    // Handlers that run through the queue execute after this method returns, so
                    // exceptions they throw are not caught by this try.
                    _dispatcher.TryEnqueue(() =>
                    {
                        FileReceived?.Invoke(message);
                    });
                }
                else
                {
                    // fallback (optional)
                    FileReceived?.Invoke(message);
                }
            }
            catch (Exception e)
            {
                App.Logger?.Error(LogManager.GetCallerInfo(), "Error in ReceivedFiles" + e.Message);
            }
        }
    }
}
