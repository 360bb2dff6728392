/*
 * Wraps one ServiceController to read a service's current status and to start it, waiting until it
 * reports Running; Start returns at once for a service already running.
 */
using System;
using System.ServiceProcess;

namespace MvaAppNetFrameworkShared.Services.WindowsServices
{
    public class WindowsService : IWindowsService
    {
        private readonly ServiceController _serviceController;

        public WindowsService(ServiceController serviceController)
        {
            _serviceController = serviceController;
        }

        public ServiceControllerStatus Status
        {
            get
            {
                _serviceController.Refresh();
                return _serviceController.Status;
            }
        }

        public void Start(TimeSpan timeout)
        {
            if (Status == ServiceControllerStatus.Running)
            {
                return;
            }

            // Reads the status the Status getter just refreshed, so a start already pending is
            // only waited for; WaitForStatus throws if Running is not reached in time.
            if (_serviceController.Status != ServiceControllerStatus.StartPending)
            {
                _serviceController.Start();
            }
            _serviceController.WaitForStatus(ServiceControllerStatus.Running, timeout);
        }
    }
}
