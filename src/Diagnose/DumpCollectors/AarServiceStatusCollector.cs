/*
 * Reports AAR service status through the service-status collector base, which receives the AAR
 * service handler, and adds a suffix carrying the forced-use flag from the AarConfig service.
 */
using MvaAppShared.Logging;
using MvaAppNetFrameworkShared.Services.WindowsServices;

namespace MvaAppNetFrameworkShared.Services.Diagnose.DumpCollectors
{
	public class AarServiceStatusCollector : ServiceStatusCollectorBase
	{
		private readonly IAarConfigService _aarConfigService;

		public AarServiceStatusCollector(
			ILoggerService loggerService,
			IFileService fileService,
			IAarServiceHandler aarServiceHandler,
			IAarConfigService aarConfigService)
			: base(loggerService, fileService, aarServiceHandler)
		{
			_aarConfigService = aarConfigService;
		}

		/// <summary>
		/// The leading comma lets the suffix follow other text, e.g. ", AAR config use force:
		/// True".
		/// </summary>
		protected override string additionalText => $", AAR config use force: {_aarConfigService.IsAarConfigUseForced}";
	}
}
