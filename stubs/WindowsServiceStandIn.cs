// Stand-in for the Windows service manager, which this machine lacks (Mono's ServiceController
// throws NotImplementedException): one service as its caller describes it. Starting it brings it
// to Running; starting one that is not installed fails, as ServiceController does.
using MvaAppNetFrameworkShared.Services.WindowsServices;
using System;
using System.ServiceProcess;

namespace MvaAppNetFrameworkShared.Stubs
{
    public class WindowsServiceStandIn : IAarServiceHandler, IIntelAudioServiceHandler, IWindowsService
    {
        public WindowsServiceStandIn(string serviceFriendlyName, bool isServiceAvailable, ServiceControllerStatus status, Version version = null)
        {
            ServiceFriendlyName = serviceFriendlyName;
            IsServiceAvailable = isServiceAvailable;
            Status = status;
            Version = version;
        }

        public string ServiceFriendlyName { get; }

        public bool IsServiceAvailable { get; }

        public IWindowsService Service => this;

        public Version Version { get; }

        public ServiceControllerStatus Status { get; private set; }

        public void Start(TimeSpan timeout)
        {
            if (!IsServiceAvailable)
            {
                throw new InvalidOperationException($"Service {ServiceFriendlyName} was not found on computer '.'.");
            }

            Status = ServiceControllerStatus.Running;
        }
    }
}
