/*
 * Ties the common service handling to one service chosen by exact name, and adds a version probe.
 * Version is not cached: each read asks IKnownRegsHandler for the executable's location and passes
 * it to IFileService.FileVersion. The friendly name also names this service's status dump file.
 */
using System;
using System.ServiceProcess;

namespace MvaAppNetFrameworkShared.Services.WindowsServices
{
    public class IntelAudioServiceHandler : WindowsServiceHandlerBase, IIntelAudioServiceHandler
    {
        private readonly IKnownRegsHandler _knownRegsHandler;
        private readonly IFileService _fileService;

        public IntelAudioServiceHandler(IKnownRegsHandler knownRegsHandler, IFileService fileService)
        {
            _knownRegsHandler = knownRegsHandler;
            _fileService = fileService;
        }

        public override string ServiceFriendlyName => "Intel Audio Service";

        /// <summary>
        /// The file version of the service's executable, read from its ImagePath; null when the
        /// file is not found.
        /// </summary>
        public Version Version => _fileService.FileVersion(_knownRegsHandler.IntelAudioServiceLocation);

        protected override bool isHandledService(ServiceController serviceController)
        {
            // A case-insensitive exact match: "intelaudioservice" is accepted and
            // "IntelAudioService2" is not, unlike AarServiceHandler's prefix test.
            return serviceController.ServiceName.Equals("IntelAudioService", StringComparison.OrdinalIgnoreCase);
        }
    }
}
