using Microsoft.Win32;
using MvaAppApiShared.Services;
using MvaAppNetFrameworkShared.Services;
using MvaAppNetFrameworkShared.Services.Diagnose.DumpCollectors;
using MvaAppNetFrameworkShared.Services.WindowsServices;
using MvaAppNetFrameworkShared.Stubs;
using MvaAppShared.Logging;
using NAudio.CoreAudioApi;
using System;
using System.IO;
using System.ServiceProcess;
using Xunit;

namespace MvaAppNetFrameworkShared.Tests
{
    /// <summary>
    /// The collectors' fixed Windows paths are, on this machine, names in the working directory.
    /// </summary>
    public class DumpCollectorsTests : TestSandbox
    {
        private const string _dump = "dump";

        private readonly KnownRegsHandler _knownRegsHandler;
        private readonly AarConfigService _aarConfigService;

        public DumpCollectorsTests()
        {
            // Created in the constructor because every collector writes into it and the helpers
            // below read from it.
            Directory.CreateDirectory(_dump);
            _knownRegsHandler = new KnownRegsHandler(this, _registryService);
            _aarConfigService = new AarConfigService(this, _fileService, _registryService, new KeywordActivationModelHelper(), this, _knownRegsHandler);
        }

        private void collect(DumpCollectorBase collector)
        {
            // Blocks until the collector finishes so the assertions see its files; a failure
            // surfaces as an AggregateException.
            collector.CollectDumpsAsync(_dump).Wait();
        }

        private string dumped(params string[] path)
        {
            // The parts are joined below the dump folder; a fixed Windows path passed as one part
            // is a single file name here.
            return File.ReadAllText(Path.Combine(_dump, Path.Combine(path)));
        }

        [Fact]
        public void AarConfigIsCopiedOnlyWhenItsUseIsForced()
        {
            File.WriteAllText(_aarConfigService.AarConfigFilePath, "config");
            var collector = new AarConfigCollector(this, _aarConfigService, _fileService);

            collect(collector);
            // Unforced, a note file is written in place of the copy even though the config file
            // exists.
            Assert.Equal("AarConfig file use is not set", dumped("AarConfig file.txt"));

            _aarConfigService.IsAarConfigUseForced = true;
            collect(collector);
            // Once forced, the copy keeps the source file's name, here the whole fixed path.
            Assert.Equal("config", dumped(_aarConfigService.AarConfigFilePath));
        }

        [Fact]
        public void BkcVersionIsCopiedOrReportedMissing()
        {
            var collector = new BkcVersionCollector(this, _fileService);

            collect(collector);
            Assert.Equal("BKC version file not found", dumped("BKC version.txt"));

            File.WriteAllText(@"C:\OWR\bkc.version", "2026.12");
            collect(collector);
            Assert.Equal("2026.12", dumped(@"C:\OWR\bkc.version"));
        }

        [Fact]
        public void SetupapiDeviceLogsAreCopiedWhenThereAreAny()
        {
            Directory.CreateDirectory(@"C:\Windows\INF");
            var collector = new DriversInstallationLogsCollector(this, _fileService);

            collect(collector);
            // An INF folder without the log produces no output folder at all.
            Assert.False(Directory.Exists(Path.Combine(_dump, "Drivers installation logs")));

            File.WriteAllText(Path.Combine(@"C:\Windows\INF", "setupapi.dev.log"), "installed");
            File.WriteAllText(Path.Combine(@"C:\Windows\INF", "other.inf"), "other");
            collect(collector);
            // Only setupapi.dev.log is copied; other.inf beside it is left out.
            Assert.Equal(new[] { Path.Combine(_dump, "Drivers installation logs", "setupapi.dev.log") }, Directory.GetFiles(Path.Combine(_dump, "Drivers installation logs")));
        }

        [Fact]
        public void EachIntelMvaExtensionFolderIsCopiedWithoutItsDlls()
        {
            var driverStore = @"C:\Windows\System32\DriverStore\FileRepository";
            // The two folder names differ in case and both must be found; other.inf_amd64_3 below
            // must not be.
            foreach (var folder in new[] { "intelmvaextension.inf_amd64_1", "IntelMvaExtension.inf_amd64_2" })
            {
                Directory.CreateDirectory(Path.Combine(driverStore, folder, "x64"));
                File.WriteAllText(Path.Combine(driverStore, folder, "IntelMvaExtension.inf"), folder);
                File.WriteAllText(Path.Combine(driverStore, folder, "x64", "extension.dll"), "binary");
            }
            Directory.CreateDirectory(Path.Combine(driverStore, "other.inf_amd64_3"));

            collect(new IntelMvaExtensionInfCollector(this, _fileService));

            var copied = Path.Combine(_dump, "IntelMvaExtension");
            Assert.Equal(2, Directory.GetDirectories(copied).Length);
            // Each copied .inf holds its folder's name, so this shows the second folder's file
            // landed in its own copy.
            Assert.Equal("IntelMvaExtension.inf_amd64_2", dumped("IntelMvaExtension", "IntelMvaExtension.inf_amd64_2", "IntelMvaExtension.inf"));
            // The DLLs sat in x64 subfolders, so the exclusion reaches into subfolders.
            Assert.Empty(Directory.GetFiles(copied, "*.dll", SearchOption.AllDirectories));
        }

        [Fact]
        public void EnableLuaStatusIsWritten()
        {
            _knownRegsHandler.EnableLUA = true;

            collect(new EnableLuaStatusCollector(this, _knownRegsHandler, _fileService));

            Assert.Equal("EnableLUA: True", dumped("EnableLUA_status.txt"));
        }

        [Fact]
        public void RegistryKeysAreExportedAndAMissingKeyIsLogged()
        {
            // Only the audio processing objects key gets a value; the MMDevices key is never
            // created.
            setValue(RegistryHive.LocalMachine, @"SOFTWARE\Classes\AudioEngine\AudioProcessingObjects\{apo}", "FriendlyName", "Voice APO", RegistryValueKind.String);
            var processHandler = new ProcessHandler();

            collect(new AudioProcessingObjectsRegsCollector(this, processHandler));
            collect(new MMDevicesAudioRegsCollector(this, processHandler));

            // The value appears in .reg form, with its name and string data quoted.
            Assert.Contains("\"FriendlyName\"=\"Voice APO\"", dumped("AudioProcessingObjects.reg"));
            Assert.False(File.Exists(Path.Combine(_dump, "MMDevice_Audio.reg")));
            // With its key missing, no .reg file is left and the failure is logged as an error
            // rather than thrown.
            Assert.True(wasLogged(MessageSeverity.Error, @"Cannot get MMDevices\Audio registry key"));
        }

        [Fact]
        public void AudioDevicesAreListedInThreeSections()
        {
            var microphone = new StandInAudioDevice { FriendlyName = "Microphone", Guid = Guid.NewGuid(), DataFlow = DataFlow.Capture, DeviceState = DeviceState.Active, DefaultRoles = new[] { Role.Console, Role.Communications } };
            var speakers = new StandInAudioDevice { FriendlyName = "Speakers", Guid = Guid.NewGuid(), DataFlow = DataFlow.Render, DeviceState = DeviceState.Unplugged };

            collect(new AudioDevicesCollector(this, _fileService, new AudioDevicesEnumeratorStandIn(microphone, speakers)));

            var lines = File.ReadAllLines(Path.Combine(_dump, "Audio_devices.txt"));
            Assert.Equal(new[]
            {
                "---------Default Capture devices:---------",
                $"Name: Microphone | Guid: {microphone.Guid} | DataFlow: Capture | State: Active | Role: Console",
                $"Name: Microphone | Guid: {microphone.Guid} | DataFlow: Capture | State: Active | Role: Communications",
                "---------Default Render devices:---------",
                "-----------------Devices:-----------------",
                $"Name: Microphone | Guid: {microphone.Guid} | DataFlow: Capture | State: Active",
                $"Name: Speakers | Guid: {speakers.Guid} | DataFlow: Render | State: Unplugged",
            }, lines);
        }

        [Fact]
        public void ServiceStatusLinesTellAarConfigUseAndTheServiceVersion()
        {
            var aarService = new WindowsServiceStandIn("Agent Activation Runtime", true, ServiceControllerStatus.Running);
            var intelAudioService = new WindowsServiceStandIn("Intel Audio Service", false, ServiceControllerStatus.Stopped, new Version(1, 2, 3, 4));

            collect(new AarServiceStatusCollector(this, _fileService, aarService, _aarConfigService));
            collect(new IntelAudioServiceStatusCollector(this, _fileService, intelAudioService));

            // The force flag reads False because nothing set it in this test.
            Assert.Equal("Agent Activation Runtime: available: True, status: Running, AAR config use force: False", dumped("Agent Activation Runtime status.txt"));
            // For the unavailable Intel service the line shows its version and no status.
            Assert.Equal("Intel Audio Service: available: False, Version: 1.2.3.4", dumped("Intel Audio Service status.txt"));
        }

        [Fact]
        public void IntelAudioServiceVersionIsTheFileVersionOfItsImagePath()
        {
            var intelAudioServiceHandler = new IntelAudioServiceHandler(_knownRegsHandler, _fileService);
            // No ImagePath value is set yet, so there is no version.
            Assert.Null(intelAudioServiceHandler.Version);

            var assembly = typeof(TestSandbox).Assembly.Location;
            setValue(RegistryHive.LocalMachine, @"SYSTEM\CurrentControlSet\Services\IntelAudioService", "ImagePath", assembly, RegistryValueKind.ExpandString);

            // The expected version is the file version stamped on the test assembly, reached
            // through the image path.
            Assert.Equal(new Version(4, 8, 15, 16), intelAudioServiceHandler.Version);
        }
    }
}
