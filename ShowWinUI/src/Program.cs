using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.Windows.AppLifecycle;
using ShowWinUI.FileAssociateUtils;
using Evdeza.Logging;

namespace ShowWinUI
{
    /// <summary>
    /// The entry point (the project defines DISABLE_XAML_GENERATED_MAIN). The program runs as one
    /// instance: a second launch, e.g. opening another .pptx, hands its activation to the first
    /// and exits.
    /// </summary>
    public static class Program
    {
        private static Evdeza.Logging.Logger.ILogger Logger = LogManager.GetLogger();

        [DllImport("ole32.dll")]
        private static extern int CoWaitForMultipleObjects(uint dwFlags, uint dwMilliseconds, uint nHandles, IntPtr[] pHandles, out uint dwIndex);

        [STAThread]
        static int Main(string[] args)
        {
            WinRT.ComWrappersSupport.InitializeComWrappers();

            if (RedirectedToMainInstance())
                return 0;

            Application.Start(p =>
            {
                var context = new DispatcherQueueSynchronizationContext(DispatcherQueue.GetForCurrentThread());
                SynchronizationContext.SetSynchronizationContext(context);
                new App();
            });
            return 0;
        }

        /// <summary>
        /// Registers this process as the main instance, or, if another process already is, passes
        /// this launch's activation to it and returns true.
        /// </summary>
        private static bool RedirectedToMainInstance()
        {
            try
            {
                AppInstance keyInstance = AppInstance.FindOrRegisterForKey("main");
                if (!keyInstance.IsCurrent)
                {
                    RedirectActivationTo(AppInstance.GetCurrent().GetActivatedEventArgs(), keyInstance);
                    return true;
                }

                // Activated can fire as soon as the key is registered, so the service it reaches
                // must exist first; App.OnLaunched's Initialize then keeps this instance.
                ServiceHost.Initialize();

                // Raised off the UI thread; OpenFileEventService moves the files onto it.
                keyInstance.Activated += (s, a) => FileActivationService.Instance.ProcessActivation(a);
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in Program.cs(RedirectedToMainInstance Method: " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Waits for the redirect while pumping COM messages (this is the STA thread, so a plain
        /// blocking wait could stall the call).
        /// </summary>
        private static void RedirectActivationTo(AppActivationArguments args, AppInstance keyInstance)
        {
            try
            {
                using var redirected = new ManualResetEvent(false);
                Task.Run(() =>
                {
                    try
                    {
                        keyInstance.RedirectActivationToAsync(args).AsTask().Wait();
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(LogManager.GetCallerInfo(), "Error in Program.cs(RedirectActivationTo Method: " + ex.Message);
                    }
                    finally
                    {
                        redirected.Set();
                    }
                });
                const uint CWMO_DEFAULT = 0;
                const uint INFINITE = 0xFFFFFFFF;
                _ = CoWaitForMultipleObjects(CWMO_DEFAULT, INFINITE, 1, new[] { redirected.SafeWaitHandle.DangerousGetHandle() }, out _);
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in Program.cs(RedirectActivationTo Method: " + ex.Message);
            }
        }
    }
}
