/*
 * Checks that IntelMvaExtension.inf is among the drivers, so its error reads
 * "IntelMvaExtension.inf not installed".
 */
using MvaAppShared.Logging;
using MvaAppNetFrameworkShared.Models;

namespace MvaAppNetFrameworkShared.Services.Diagnose.ProblemDetectors
{
	public class IntelMvaExtensionNotInstalledProblemDetector : DriverNotInstalledProblemDetector
	{
		public IntelMvaExtensionNotInstalledProblemDetector(ILoggerService loggerService)
			: base(loggerService)
		{
		}

		protected override string _infName => "IntelMvaExtension.inf";
	}
}
