/*
 * Checks that every configured test app uses the same culture, comparing each app with the first,
 * and reports a single error if any app differs. The check is skipped when production apps are in
 * use, and the detector cannot repair the problem.
 */
using System;
using System.Linq;
using System.Globalization;
using MvaAppShared.Logging;
using MvaAppNetFrameworkShared.Models;

namespace MvaAppNetFrameworkShared.Services.Diagnose.ProblemDetectors
{
	public class TestAppsLanguagesConfigurationProblemDetector : ProblemDetectorBase
	{
		public TestAppsLanguagesConfigurationProblemDetector(ILoggerService loggerService)
			: base(loggerService)
		{
		}

		public override string Name =>  "Apps are set to different languages (MvaTestApps)";

		public override bool CanResolveProblem => false;

		public override bool IsAarServiceRestartNeededAfterRepair => false;

		public override bool IsOsRestartNeededAfterRepair => false;

		public override bool ShouldBeOmmited(ProblemDetectionContext context)
		{
			return context.AppConfigurationContext.UseProductionApps;
		}

		public override string[] GetErrors(ProblemDetectionContext context)
		{
			var appsConfiguration = context.AppConfigurationContext.AppsConfiguration;
			// The first app's culture is the reference; an empty AppsConfiguration has no errors.
			CultureInfo expectedLanguage = appsConfiguration.FirstOrDefault()?.Model.CultureInfo;

			// E.g. en-US, en-US, de-DE fails; with a single app the first is compared with itself
			// and passes.
			if (!appsConfiguration.All(app => app.Model.CultureInfo.Equals(expectedLanguage)))
			{
				return new [] { "MvaTestApps are configured to different languages" };
			}

			return Array.Empty<string>();
		}
	}
}
