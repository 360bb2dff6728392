/*
 * Copies the bkc.version file from a fixed C:\OWR path into the dump through the single-file
 * collector base. The copy condition is constantly true, so the text for an unmet condition is
 * left null.
 */
using MvaAppShared.Logging;

namespace MvaAppNetFrameworkShared.Services.Diagnose.DumpCollectors
{
	public class BkcVersionCollector : SingleFileOrDirectoryCollectorBase
	{
		public BkcVersionCollector(
			ILoggerService loggerService,
			IFileService fileService)
			: base(
				  loggerService,
				  fileService)
		{
		}

		public override string Name => "BKC version";

		protected override bool _copyCondition => true;

		protected override string _outputTextIfCopyConditionNotMet => null;

		protected override string _toCopyPath => "C:\\OWR\\bkc.version";

		protected override string _outputTextIfNotFound => "BKC version file not found";

		protected override string _directoryNameDestinationFolder => null;
	}
}
