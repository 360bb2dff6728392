using System.Linq;
using System.ServiceProcess;

namespace MvaAppNetFrameworkShared.Services.WindowsServices
{
    /// <summary>
    /// Looks the service up among the installed ones on each access, so a service installed or
    /// removed meanwhile is seen.
    /// </summary>
    public abstract class WindowsServiceHandlerBase : IWindowsServiceHandler
    {
        public abstract string ServiceFriendlyName { get; }

        public bool IsServiceAvailable => findServiceController() != null;

        public IWindowsService Service => new WindowsService(findServiceController());

        protected abstract bool isHandledService(ServiceController serviceController);

        private ServiceController findServiceController()
        {
            return ServiceController.GetServices().FirstOrDefault(isHandledService);
        }
    }
}
