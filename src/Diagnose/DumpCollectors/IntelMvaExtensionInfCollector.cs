/*
 * Copies IntelMvaExtension.inf package folders from the DriverStore file repository into an
 * IntelMvaExtension subfolder of the dump, leaving out .dll files. On a worker task it lists the
 * repository folders and keeps those whose lowercased path contains "intelmvaextension.inf". Each
 * kept folder is copied under its own folder name. With no match, it logs a warning and copies
 * nothing.
 */
using System.IO;
using System.Linq;
using MvaAppShared.Logging;
using System.Threading.Tasks;

namespace MvaAppNetFrameworkShared.Services.Diagnose.DumpCollectors
{
	public class IntelMvaExtensionInfCollector : DumpCollectorBase
	{
		private readonly IFileService _fileService;

		public IntelMvaExtensionInfCollector(
			ILoggerService loggerService,
			IFileService fileService)
			: base(loggerService)
		{
			_fileService = fileService;
		}

		public override string Name => "IntelMvaExtension.inf data";

		protected override Task collectDumpsAsync(string dumpsTemporaryPath)
		{
			return Task.Run(() =>
			{
				var intelMvaExtensionDirectories = getIntelMvaExtensionDirectories();
				if (intelMvaExtensionDirectories.Length == 0)
				{
					_loggerService.Log("No IntelMvaExtension directory found in DriverStore", MessageSeverity.Warning);
					return;
				}

				foreach (string sourceDirectory in intelMvaExtensionDirectories)
				{
					// Each folder keeps its own DriverStore name under "IntelMvaExtension", so
					// several installed versions do not overwrite each other; .dll files are skipped.
					_fileService.CopyDirectory(sourceDirectory, getOutputDirectory(dumpsTemporaryPath, sourceDirectory), new[] { ".dll" });
				}
			});
		}

		private string _driverStoreFileRepository => "C:\\Windows\\System32\\DriverStore\\FileRepository";

		private string[] getIntelMvaExtensionDirectories()
		{
			var directories = _fileService.GetDirectories(_driverStoreFileRepository);
			// Substring matching catches folder names that carry a suffix after the inf name, e.g.
			// intelmvaextension.inf_amd64_abc123.
			return directories.Where(x => x.ToLower().Contains("intelmvaextension.inf")).ToArray();
		}

		private string getOutputDirectory(string dumpsTemporaryPath, string sourceDirectoryPath)
		{
			// DirectoryInfo.Name is the last path segment, so
			// ...\FileRepository\intelmvaextension.inf_amd64_x yields
			// intelmvaextension.inf_amd64_x.
			var sourceDirectory = new DirectoryInfo(sourceDirectoryPath);
			return Path.Combine(dumpsTemporaryPath, "IntelMvaExtension", sourceDirectory.Name);
		}
	}
}
