/*
 * Configures the inherited single-file collector to copy the AarConfig file into a dump. The
 * source path and the copy condition both come from the AarConfig service, and fixed texts are
 * supplied for a missing file and for when forced use is off.
 */
using MvaAppShared.Logging;

namespace MvaAppNetFrameworkShared.Services.Diagnose.DumpCollectors
{
	public class AarConfigCollector  : SingleFileOrDirectoryCollectorBase
	{
		private readonly IAarConfigService _aarConfigService;

		public AarConfigCollector(
			ILoggerService loggerService,
			IAarConfigService aarConfigService,
			IFileService fileService)
			: base(
				  loggerService,
				  fileService)
		{
			_aarConfigService = aarConfigService;
		}

		public override string Name => "AarConfig file";

		protected override string _toCopyPath => _aarConfigService.AarConfigFilePath;

		protected override string _outputTextIfNotFound => "AarConfig file not found";

		/// <summary>
		/// Expression-bodied, so the forced-use flag is read from the service on every access
		/// rather than fixed at construction.
		/// </summary>
		protected override bool _copyCondition => _aarConfigService.IsAarConfigUseForced;

		protected override string _outputTextIfCopyConditionNotMet => "AarConfig file use is not set";

		protected override string _directoryNameDestinationFolder => null;
	}
}
