using MvaAppApiShared.Settings;
using MvaAppNetFrameworkShared.Models;
using MvaAppNetFrameworkShared.Services;
using MvaAppNetFrameworkShared.Services.Diagnose.ProblemDetectors;
using MvaAppNetFrameworkShared.Stubs;
using MvaAppShared.Logging;
using System.Globalization;
using System.ServiceProcess;
using Xunit;

namespace MvaAppNetFrameworkShared.Tests
{
    public class ProblemDetectorsTests : TestSandbox
    {
        /// <summary>
        /// Pairs each given culture with FirstApp, then SecondApp, in that order, so at most two
        /// cultures can be passed; none gives an empty configuration.
        /// </summary>
        private static ProblemDetectionContext context(bool useProductionApps, params string[] cultures)
        {
            var apps = new[] { FirstApp, SecondApp };
            var configurations = new MvaAppConfiguration[cultures.Length];
            for (var i = 0; i < cultures.Length; i++)
            {
                configurations[i] = new MvaAppConfiguration { Application = apps[i], Model = new KeywordActivationModel { CultureInfo = new CultureInfo(cultures[i]) } };
            }

            return new ProblemDetectionContext
            {
                AppConfigurationContext = new AppConfigurationContext { UseProductionApps = useProductionApps, AppsConfiguration = configurations }
            };
        }

        [Fact]
        public void IntelMvaExtensionIsMissingUnlessADriverMatchesEitherName()
        {
            var detector = new IntelMvaExtensionNotInstalledProblemDetector(this);

            // A driver with other names gives exactly one error.
            Assert.Equal(new[] { "IntelMvaExtension.inf not installed" }, detector.GetErrors(new ProblemDetectionContext { Drivers = new[] { new Driver { OriginalName = "other.inf", PublishedName = "oem1.inf" } } }));
            // The original name matches regardless of case.
            Assert.Empty(detector.GetErrors(new ProblemDetectionContext { Drivers = new[] { new Driver { OriginalName = "intelmvaextension.INF" } } }));
            // A matching published name is enough without an original name.
            Assert.Empty(detector.GetErrors(new ProblemDetectionContext { Drivers = new[] { new Driver { PublishedName = "IntelMvaExtension.inf" } } }));
        }

        [Fact]
        public void MixedTestAppLanguagesAreAnError()
        {
            var detector = new TestAppsLanguagesConfigurationProblemDetector(this);

            Assert.Equal(new[] { "MvaTestApps are configured to different languages" }, detector.GetErrors(context(false, "en-US", "de-DE")));
            Assert.Empty(detector.GetErrors(context(false, "en-US", "en-US")));
            // Having no configurations is not an error.
            Assert.Empty(detector.GetErrors(context(false)));
            // With production apps in use the detector is skipped altogether.
            Assert.True(detector.ShouldBeOmmited(context(true, "en-US")));
        }

        [Fact]
        public void EveryPrivacySwitchThatIsOffIsReportedAndRepaired()
        {
            var privacySettingsService = new PrivacySettingsService(_registryService);
            var detector = new TestAppsPrivacySettingsProblemDetector(this, privacySettingsService);
            var testApps = context(false, "en-US", "en-US");
            privacySettingsService.AllowAppsToAccessYourMicrophone = true;
            // Only the apps' microphone access switch and FirstApp's voice activation are on, so
            // the device microphone, voice activation for apps, both apps' microphone settings and
            // SecondApp's voice activation are reported, device-wide switches first.
            privacySettingsService.SetVoiceActivation(FirstApp, true);

            Assert.Equal(new[]
            {
                "\"Microphone access for this device\" is turned off",
                "\"Allow apps to use voice activation\" is turned off",
                "First's microphone privacy settings is turned off",
                "Second's microphone privacy settings is turned off",
                "Second's voice activation privacy settings is turned off",
            }, detector.GetErrors(testApps));

            detector.TryResolveProblem(testApps);

            Assert.Empty(detector.GetErrors(testApps));
            // The repair writes Allow as SecondApp's microphone consent in the current user's
            // hive.
            Assert.Equal("Allow", _registryService.GetValue(Microsoft.Win32.RegistryHive.CurrentUser, @"SOFTWARE\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\microphone\Contoso.Second_8wekyb3d8bbwe", "Value"));
        }

        [Fact]
        public void UnavailableOrStoppedServicesAreReportedAndStoppedOnesStarted()
        {
            var aarService = new WindowsServiceStandIn("Agent Activation Runtime", true, ServiceControllerStatus.Stopped);
            var intelAudioService = new WindowsServiceStandIn("Intel Audio Service", false, ServiceControllerStatus.Stopped);
            // The AAR service is installed but stopped; the Intel Audio Service is not installed.
            var withMissingService = new WindowsServicesProblemDetector(this, new[] { aarService, intelAudioService });

            // The unavailable service is reported ahead of the stopped one though given second,
            // and is not also reported as stopped.
            Assert.Equal(new[] { "Service Intel Audio Service is unavailable", "Service Agent Activation Runtime is not running" }, withMissingService.GetErrors(null));
            // With a service unavailable, no repair is offered.
            Assert.False(withMissingService.CanResolveProblem);

            withMissingService.TryResolveProblem(null);
            // Repair is tried anyway; starting the missing service throws, and the detector logs
            // that as critical instead of letting it escape.
            Assert.True(wasLogged(MessageSeverity.Critical, "Service Intel Audio Service was not found"));

            var detector = new WindowsServicesProblemDetector(this, new[] { new WindowsServiceStandIn("Agent Activation Runtime", true, ServiceControllerStatus.Stopped) });
            Assert.True(detector.CanResolveProblem);
            detector.TryResolveProblem(null);
            Assert.Empty(detector.GetErrors(null));
        }
    }
}
