/*
 * Copies Windows driver setup logs into a "Drivers installation logs" subfolder of the dump. On a
 * worker task it lists the files in C:\Windows\INF and keeps those whose lowercased path contains
 * "setupapi.dev.". Each kept file is copied under its own file name. When none match, it logs a
 * warning and creates no folder.
 */
using System.IO;
using System.Linq;
using MvaAppShared.Logging;
using System.Threading.Tasks;

namespace MvaAppNetFrameworkShared.Services.Diagnose.DumpCollectors
{
	public class DriversInstallationLogsCollector : DumpCollectorBase
	{
		private readonly IFileService _fileService;

		public DriversInstallationLogsCollector(
			ILoggerService loggerService,
			IFileService fileService)
			: base(loggerService)
		{
			_fileService = fileService;
		}

		public override string Name => "Drivers installation logs";

		protected override Task collectDumpsAsync(string dumpsTemporaryPath)
		{
			return Task.Run(() =>
			{
				string[] logFiles = getLogFiles();
				if (logFiles.Length == 0)
				{
					_loggerService.Log("No drivers installation log file found", MessageSeverity.Warning);
					return;
				}

				copyLogFiles(dumpsTemporaryPath, logFiles);
			});
		}

		private string[] getLogFiles()
		{
			var files = _fileService.GetFiles(_infDirectory);
			// The test runs on the whole path, lowercased, e.g. C:\Windows\INF\SetupAPI.dev.log
			// becomes c:\windows\inf\setupapi.dev.log and matches.
			return files.Where(x => x.ToLower().Contains("setupapi.dev.")).ToArray();
		}

		private void copyLogFiles(string dumpsTemporaryPath, string[] logFiles)
		{
			string destinationDirectory = getDestinationDirectoryPath(dumpsTemporaryPath);
			// Created before the loop because every copy targets a file inside this folder.
			_fileService.CreateDirectory(destinationDirectory);
			foreach (var logFile in logFiles)
			{
				_fileService.CopyFile(logFile, getDestinationFilePath(destinationDirectory, logFile));
			}
		}

		private string _infDirectory => "C:\\Windows\\INF";

		private string getDestinationDirectoryPath(string dumpsTemporaryPath)
		{
			return Path.Combine(dumpsTemporaryPath, "Drivers installation logs");
		}

		private string getDestinationFilePath(string destinationDirectory, string sourceFilePath)
		{
			return Path.Combine(destinationDirectory, Path.GetFileName(sourceFilePath));
		}
	}
}
