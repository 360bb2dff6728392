/*
 * Checks and repairs microphone and voice-activation privacy settings for the configured test
 * apps. GetErrors reads three device-wide switches, then two per-app switches for each app, and
 * adds one message for each switch that is off. resolveProblem turns the same switches on in the
 * same order. The check is skipped when production apps are in use.
 */
using System.Linq;
using System.Collections.Generic;
using MvaAppShared.Logging;
using MvaAppApiShared.Info;
using MvaAppNetFrameworkShared.Models;

namespace MvaAppNetFrameworkShared.Services.Diagnose.ProblemDetectors
{
	public class TestAppsPrivacySettingsProblemDetector : ProblemDetectorBase
	{
		private readonly IPrivacySettingsService _privacySettingsService;

		public TestAppsPrivacySettingsProblemDetector(
			ILoggerService loggerService,
			IPrivacySettingsService privacySettingsService)
			: base(loggerService)
		{
			_privacySettingsService = privacySettingsService;
		}

		public override string Name => "Privacy settings check (Mva Test Apps)";

		public override bool CanResolveProblem => true;

		public override bool IsAarServiceRestartNeededAfterRepair => false;

		public override bool IsOsRestartNeededAfterRepair => false;

		public override bool ShouldBeOmmited(ProblemDetectionContext context)
		{
			return context.AppConfigurationContext.UseProductionApps;
		}

		public override string[] GetErrors(ProblemDetectionContext context)
		{
			// Errors accumulate rather than stopping at the first, so one global switch off plus
			// two apps with both settings off gives five messages.
			var errors = new List<string>();
			if (!_privacySettingsService.MicrophoneAccessForThisDevice)
			{
				errors.Add("\"Microphone access for this device\" is turned off");
			}
			if (!_privacySettingsService.AllowAppsToAccessYourMicrophone)
			{
				errors.Add("\"Allow apps to access your microphone\" is turned off");
			}
			if (!_privacySettingsService.AllowAppsToUseVoiceActivation)
			{
				errors.Add("\"Allow apps to use voice activation\" is turned off");
			}
			foreach (var app in getAppsFromContext(context))
			{
				if (!_privacySettingsService.GetAllowAppToUseMicrophone(app))
				{
					errors.Add($"{app.ApplicationName}'s microphone privacy settings is turned off");
				}
				if (!_privacySettingsService.GetVoiceActivation(app))
				{
					errors.Add($"{app.ApplicationName}'s voice activation privacy settings is turned off");
				}
			}

			return errors.ToArray();
		}

		protected override void resolveProblem(ProblemDetectionContext context)
		{
			// Global switches are set before per-app ones; if a setter throws, the rest are not
			// applied and TryResolveProblem logs the exception.
			_privacySettingsService.MicrophoneAccessForThisDevice = true;
			_privacySettingsService.AllowAppsToAccessYourMicrophone = true;
			_privacySettingsService.AllowAppsToUseVoiceActivation = true;

			foreach (var app in getAppsFromContext(context))
			{
				_privacySettingsService.SetAllowAppToUseMicrophone(app, true);
				_privacySettingsService.SetVoiceActivation(app, true);
			}
		}

		private IEnumerable<IMvaAppInfo> getAppsFromContext(ProblemDetectionContext context)
		{
			// Check and repair both use this list, so they cover the same apps.
			return context.AppConfigurationContext.AppsConfiguration.Select(x => x.Application);
		}
	}
}
