/*
 * Exports the MMDevices\Audio key from HKEY_LOCAL_MACHINE through the registry-export collector
 * base into MMDevice_Audio.reg in the dump folder, with its own error message.
 */
using System.IO;
using MvaAppShared.Logging;

namespace MvaAppNetFrameworkShared.Services.Diagnose.DumpCollectors
{
	public class MMDevicesAudioRegsCollector : RegistryExportCollectorBase
	{
		public MMDevicesAudioRegsCollector(
			ILoggerService loggerService,
			IProcessHandler processHandler)
			: base(loggerService, processHandler)
		{
		}

		public override string Name => @"MMDevices\Audio registry key";

		protected override string _regToExport => @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\MMDevices\Audio";

		protected override string _errorMessage => @"Cannot get MMDevices\Audio registry key";

		protected override string getOutputPath(string dumpsTemporaryPath)
		{
			return Path.Combine(dumpsTemporaryPath, "MMDevice_Audio.reg");
		}
	}
}
