/*
 * Tests registry-backed switches and readers against the sandbox registry: KnownRegsHandler's
 * toggles and service image path, AarConfigService's force flag, and VaLocaleMapService's keyword
 * models per device. Values are written either through the code under test or directly with
 * setValue, then read back through the properties.
 */
using Microsoft.Win32;
using MvaAppApiShared.Services;
using MvaAppNetFrameworkShared.Services;
using MvaAppShared.Logging;
using System;
using System.Linq;
using Xunit;

namespace MvaAppNetFrameworkShared.Tests
{
    public class RegistryJobsTests : TestSandbox
    {
        /// <summary>
        /// One device subkey below this key makes IsSingleDevicePresentInIoctlReg true; a second
        /// makes it false.
        /// </summary>
        private const string _deviceClassPath = @"SYSTEM\CurrentControlSet\Control\DeviceClasses\{d562b888-cf36-4c54-841d-10ff7bff4f60}";
        private const string _oedParametersPath = @"SYSTEM\CurrentControlSet\Services\IntcOED\Parameters";
        private const string _intelAudioServicePath = @"SYSTEM\CurrentControlSet\Services\IntelAudioService";

        private readonly KnownRegsHandler _knownRegsHandler;

        public RegistryJobsTests()
        {
            _knownRegsHandler = new KnownRegsHandler(this, _registryService);
        }

        [Fact]
        public void EachToggleIsSetOnAndOffAndReadBack()
        {
            // Created first because EnableSecondStageDumps writes only into an existing key, as a
            // later test shows.
            _registryService.CreateKey(RegistryHive.LocalMachine, _oedParametersPath);
            var aarConfigService = new AarConfigService(this, _fileService, _registryService, new KeywordActivationModelHelper(), this, _knownRegsHandler);
            // Each pair reads and writes one switch, so the loop runs the same off-on-off check on
            // all four.
            var toggles = new (Func<bool> get, Action<bool> set)[]
            {
                (() => _knownRegsHandler.EnableLUA, value => _knownRegsHandler.EnableLUA = value),
                (() => _knownRegsHandler.IntelKeywordDetectorAdapter, value => _knownRegsHandler.IntelKeywordDetectorAdapter = value),
                (() => _knownRegsHandler.EnableSecondStageDumps, value => _knownRegsHandler.EnableSecondStageDumps = value),
                (() => aarConfigService.IsAarConfigUseForced, value => aarConfigService.IsAarConfigUseForced = value),
            };

            foreach (var (get, set) in toggles)
            {
                // Every switch starts off in the empty sandbox registry.
                Assert.False(get());
                set(true);
                Assert.True(get());
                set(false);
                // The last step shows that setting false clears the switch rather than leaving it
                // on.
                Assert.False(get());
            }
        }

        [Fact]
        public void ValuesOfTheWrongTypeOrPartlyOnReadAsOff()
        {
            // EnableLUA stored as the string "1" rather than a DWORD reads as off.
            setValue(RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System", "EnableLUA", "1", RegistryValueKind.String);
            setValue(RegistryHive.LocalMachine, @"SOFTWARE\Intel\KeywordDetectorAdapter", "LoggerLevel", 5, RegistryValueKind.DWord);
            // Only one of the adapter's two logging values is nonzero, which is not enough for the
            // switch to read on.
            setValue(RegistryHive.LocalMachine, @"SOFTWARE\Intel\KeywordDetectorAdapter", "LogToFile", 0, RegistryValueKind.DWord);

            Assert.False(_knownRegsHandler.EnableLUA);
            Assert.False(_knownRegsHandler.IntelKeywordDetectorAdapter);
        }

        [Fact]
        public void EnableSecondStageDumpsLeavesTheMissingDriverKeyAlone()
        {
            _knownRegsHandler.EnableSecondStageDumps = true;

            // Setting the switch does not create the missing key, and the failure is logged as an
            // error.
            Assert.False(_registryService.KeyExists(RegistryHive.LocalMachine, _oedParametersPath));
            Assert.True(wasLogged(MessageSeverity.Error, "OED Parameters key does not exist"));
        }

        [Fact]
        public void IntelAudioServiceLocationReadsAnExpandStringAndIsEmptyWhenMissing()
        {
            // A missing ImagePath gives an empty string, not null.
            Assert.Equal(string.Empty, _knownRegsHandler.IntelAudioServiceLocation);

            setValue(RegistryHive.LocalMachine, _intelAudioServicePath, "ImagePath", @"C:\Windows\IntelAudioService.exe", RegistryValueKind.ExpandString);

            Assert.Equal(@"C:\Windows\IntelAudioService.exe", _knownRegsHandler.IntelAudioServiceLocation);
        }

        [Fact]
        public void SupportedModelsComeFromTheSingleDeviceVaLocaleMap()
        {
            var vaLocaleMapPath = _deviceClassPath + @"\##?#device#1\#IntelApp2AudioDSPIface\Device Parameters\VALocaleMap";
            // The locale map's subkeys are named by culture, each listing its model GUIDs in
            // VAEventIDs.
            setValue(RegistryHive.LocalMachine, vaLocaleMapPath + @"\en-US", "VAEventIDs", new[] { "{7c6f2a34-0000-0000-0000-000000000001}", "{7c6f2a34-0000-0000-0000-000000000002}" }, RegistryValueKind.MultiString);
            setValue(RegistryHive.LocalMachine, vaLocaleMapPath + @"\de-DE", "VAEventIDs", new[] { "{7c6f2a34-0000-0000-0000-000000000003}" }, RegistryValueKind.MultiString);
            var vaLocaleMapService = new VaLocaleMapService(_registryService);

            Assert.True(vaLocaleMapService.IsSingleDevicePresentInIoctlReg);
            // Ordering by GUID puts the two en-US models, ending 1 and 2, ahead of the de-DE one
            // ending 3.
            var models = vaLocaleMapService.GetSupportedModels().OrderBy(x => x.Guid).ToArray();

            Assert.Equal(new[] { "en-US", "en-US", "de-DE" }, models.Select(x => x.CultureInfo.Name));
            Assert.Equal("{7c6f2a34-0000-0000-0000-000000000003}", models[2].Guid);
            // The display name is the GUID itself.
            Assert.Equal(models[2].Guid, models[2].DisplayName);

            _registryService.CreateKey(RegistryHive.LocalMachine, _deviceClassPath + @"\##?#device#2");
            // The same instance now answers false, so the check reads the registry on each access.
            Assert.False(vaLocaleMapService.IsSingleDevicePresentInIoctlReg);
        }
    }
}
