using System;
using System.ServiceProcess;

namespace MvaAppNetFrameworkShared.Services.WindowsServices
{
    public interface IWindowsService
    {
        ServiceControllerStatus Status { get; }

        /// <summary>
        /// Starts the service when it is not running and waits for it to run; throws
        /// System.ServiceProcess.TimeoutException when it does not within the timeout.
        /// </summary>
        void Start(TimeSpan timeout);
    }
}
