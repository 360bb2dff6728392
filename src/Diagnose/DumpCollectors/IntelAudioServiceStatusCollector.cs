/*
 * Reports Intel audio service status through the service-status collector base and adds the
 * service version to the output.
 */
using MvaAppShared.Logging;
using MvaAppNetFrameworkShared.Services.WindowsServices;

namespace MvaAppNetFrameworkShared.Services.Diagnose.DumpCollectors
{
	public class IntelAudioServiceStatusCollector : ServiceStatusCollectorBase
	{
		private readonly IIntelAudioServiceHandler _intelAudioServiceHandler;

		public IntelAudioServiceStatusCollector(
			ILoggerService loggerService,
			IFileService fileService,
			IIntelAudioServiceHandler intelAudioServiceHandler)
			: base(loggerService, fileService, intelAudioServiceHandler)
		{
			_intelAudioServiceHandler = intelAudioServiceHandler;
		}

		protected override string additionalText => $", Version: {_intelAudioServiceHandler.Version?.ToString(4) ?? "unknown"}";
	}
}
