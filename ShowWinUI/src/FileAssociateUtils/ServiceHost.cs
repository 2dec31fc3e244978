/*
 * Holds the process-wide FileActivationService behind a singleton. Initialize creates the host
 * once and later calls do nothing. Instance throws InvalidOperationException until Initialize has
 * run.
 */
using Microsoft.UI.Dispatching;
using System;
using System.Linq;

namespace ShowWinUI.FileAssociateUtils
{
    public sealed class ServiceHost
    {
        // Public singleton accessor
        public static ServiceHost Instance => _instance ?? throw new InvalidOperationException("ServiceHost not initialized. Call Initialize() first.");

        // the host
        private static ServiceHost _instance;

        // Call this once from App.xaml.cs
        public static void Initialize()
        {
            if (_instance == null)
                _instance = new ServiceHost();
        }
        // Private constructor prevents direct instantiation
        private ServiceHost()
        {
            // The service is built in the constructor, so it exists as soon as Initialize returns.
            FileActivationService = new FileActivationService();
        }
        public FileActivationService FileActivationService { get; }



    }
}
