/*
 * Exports the AudioProcessingObjects key under HKEY_LOCAL_MACHINE through the registry-export
 * collector base. It supplies the key path, an error text and the AudioProcessingObjects.reg
 * output name inside the dump folder.
 */
using System.IO;
using MvaAppShared.Logging;

namespace MvaAppNetFrameworkShared.Services.Diagnose.DumpCollectors
{
	public class AudioProcessingObjectsRegsCollector : RegistryExportCollectorBase
	{
		public AudioProcessingObjectsRegsCollector(
			ILoggerService loggerService,
			IProcessHandler processHandler)
			: base(loggerService, processHandler)
		{
		}

		public override string Name => "AudioProcessingObjects registry key value";

		protected override string _regToExport => @"HKEY_LOCAL_MACHINE\SOFTWARE\Classes\AudioEngine\AudioProcessingObjects";

		protected override string _errorMessage => "Cannot get AudioProcessingObjects reg key value";

		protected override string getOutputPath(string dumpsTemporaryPath)
		{
			return Path.Combine(dumpsTemporaryPath, "AudioProcessingObjects.reg");
		}
	}
}
