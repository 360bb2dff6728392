using System;
using System.ServiceProcess;

namespace MvaAppNetFrameworkShared.Services.WindowsServices
{
    /// <summary>
    /// Agent Activation Runtime: Windows runs it per user as AarSvc_ with a suffix, from the
    /// AarSvc template, which itself never runs.
    /// </summary>
    public class AarServiceHandler : WindowsServiceHandlerBase, IAarServiceHandler
    {
        public override string ServiceFriendlyName => "Agent Activation Runtime";

        protected override bool isHandledService(ServiceController serviceController)
        {
            return serviceController.ServiceName.StartsWith("AarSvc_", StringComparison.OrdinalIgnoreCase);
        }
    }
}
