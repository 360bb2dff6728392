/*
 * Base for detectors that report one error when a driver, named by the inf file a subclass
 * supplies, is absent from the context's drivers. The detector name doubles as the error text, and
 * the detector offers no repair and no restarts.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using MvaAppShared.Logging;
using MvaAppNetFrameworkShared.Models;

namespace MvaAppNetFrameworkShared.Services.Diagnose.ProblemDetectors
{
	public abstract class DriverNotInstalledProblemDetector : ProblemDetectorBase
	{
		protected abstract string _infName { get; }

		public DriverNotInstalledProblemDetector(ILoggerService loggerService)
			: base(loggerService)
		{
		}

		public override string Name => $"{_infName} not installed";

		public override bool CanResolveProblem => false;

		public override bool IsAarServiceRestartNeededAfterRepair => false;

		public override bool IsOsRestartNeededAfterRepair => false;

		public override string[] GetErrors(ProblemDetectionContext context)
		{
			if (!isDriverPresent(context.Drivers))
			{
				return new[] { Name };
			}

			return Array.Empty<string>();
		}

		private bool isDriverPresent(IEnumerable<Driver> drivers)
		{
			// A driver counts as present when either its original or its published name equals the
			// inf name, ignoring case. Null names are skipped rather than compared.
			return drivers.Any(x => (x.OriginalName != null && x.OriginalName.Equals(_infName, StringComparison.CurrentCultureIgnoreCase)
				|| (x.PublishedName != null && x.PublishedName.Equals(_infName, StringComparison.CurrentCultureIgnoreCase))));
		}
	}
}
