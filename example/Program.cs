/*
 * Builds one set of file, registry, process and known-registry services and hands them to the dump
 * collectors. The Program object itself is the console logger and the holder of an empty app list.
 * Main runs the collectors one after another into a fresh temporary folder, then archives that
 * folder and deletes it.
 */
using MvaAppApiShared.Info;
using MvaAppApiShared.Services;
using MvaAppNetFrameworkShared.Services;
using MvaAppNetFrameworkShared.Services.Diagnose.DumpCollectors;
using MvaAppNetFrameworkShared.Services.WindowsServices;
using MvaAppNetFrameworkShared.Stubs;
using MvaAppShared.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceProcess;

namespace MvaAppNetFrameworkShared.Example
{
    /// <summary>
    /// Collects a diagnostic dump with all ten collectors and zips it into the path given as the
    /// argument. It does the caller's part: the console logger and the apps (none here). Where
    /// Windows' hosts are missing, the stand-ins from stubs/ tell what this machine has: no audio
    /// endpoints and neither service installed.
    /// </summary>
    public class Program : ILoggerService, IMvaApplicationInfoHolder
    {
        /// <summary>
        /// Each read returns a new empty array, so any service that asks for known apps gets none.
        /// </summary>
        public IEnumerable<IMvaAppInfo> MvaAppInfos => new IMvaAppInfo[0];

        public void Log(string message, MessageSeverity severity = MessageSeverity.Debug)
        {
            // Prints the enum's name before the text, for example "Error: Exception during
            // collecting dumps ...".
            Console.WriteLine($"{severity}: {message}");
        }

        public static void Main(string[] args)
        {
            var program = new Program();
            var fileService = new FileService(program);
            var registryService = new RegistryService();
            var knownRegsHandler = new KnownRegsHandler(program, registryService);
            // The one Program instance is passed twice, because it implements both ILoggerService
            // and IMvaApplicationInfoHolder.
            var aarConfigService = new AarConfigService(program, fileService, registryService, new KeywordActivationModelHelper(), program, knownRegsHandler);
            var processHandler = new ProcessHandler();

            var onWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;
            // Casting the second operand to the interface gives the conditional a common type,
            // which the Windows handler converts to. The friendly name matches
            // AarServiceHandler's, so the status file is "Agent Activation Runtime status.txt" on
            // either platform.
            var aarServiceHandler = onWindows ? new AarServiceHandler() : (IAarServiceHandler)new WindowsServiceStandIn("Agent Activation Runtime", false, ServiceControllerStatus.Stopped);
            var intelAudioServiceHandler = onWindows ? new IntelAudioServiceHandler(knownRegsHandler, fileService) : (IIntelAudioServiceHandler)new WindowsServiceStandIn("Intel Audio Service", false, ServiceControllerStatus.Stopped);
            var audioDevicesEnumerator = onWindows ? new AudioDevicesEnumerator() : (IAudioDevicesEnumerator)new AudioDevicesEnumeratorStandIn();

            var collectors = new DumpCollectorBase[]
            {
                new AarConfigCollector(program, aarConfigService, fileService),
                new AarServiceStatusCollector(program, fileService, aarServiceHandler, aarConfigService),
                new AudioDevicesCollector(program, fileService, audioDevicesEnumerator),
                new AudioProcessingObjectsRegsCollector(program, processHandler),
                new BkcVersionCollector(program, fileService),
                new DriversInstallationLogsCollector(program, fileService),
                new EnableLuaStatusCollector(program, knownRegsHandler, fileService),
                new IntelAudioServiceStatusCollector(program, fileService, intelAudioServiceHandler),
                new IntelMvaExtensionInfCollector(program, fileService),
                new MMDevicesAudioRegsCollector(program, processHandler),
            };

            // A GUID in "N" format is 32 hex digits with no hyphens, which gives each run its own
            // folder under the temp path.
            var dumpsTemporaryPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            fileService.CreateDirectory(dumpsTemporaryPath);
            foreach (var collector in collectors)
            {
                // Wait blocks until this collector is done. CollectDumpsAsync logs its own
                // exceptions and does not rethrow them, so a failing collector does not stop the
                // loop.
                collector.CollectDumpsAsync(dumpsTemporaryPath).Wait();
            }

            new ZipService(program).CreateFromDirectory(dumpsTemporaryPath, args[0]);
            // The folder is removed only after archiving, because the archive is read from it.
            fileService.DeleteDirectory(dumpsTemporaryPath);
        }
    }
}
