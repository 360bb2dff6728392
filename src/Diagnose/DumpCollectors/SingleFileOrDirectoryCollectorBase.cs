/*
 * Decides in a fixed order what goes into the dump. If the copy condition fails, its text is
 * written and the method stops. If the path is neither a file nor a directory, the not-found text
 * is written and the method stops. Otherwise the file or the whole directory is copied. Both texts
 * are appended to "<Name>.txt" in the dump root.
 */
using System.IO;
using MvaAppShared.Logging;
using System.Threading.Tasks;

namespace MvaAppNetFrameworkShared.Services.Diagnose.DumpCollectors
{
	/// <summary>
	/// Copies one file or directory into the dump; when it is not copied, the reason goes into a
	/// text file named after the collector.
	/// </summary>
	public abstract class SingleFileOrDirectoryCollectorBase : DumpCollectorBase
	{
		private readonly IFileService _fileService;

		public SingleFileOrDirectoryCollectorBase(
			ILoggerService loggerService,
			IFileService fileService)
			: base(loggerService)
		{
			_fileService = fileService;
		}

		protected abstract string _toCopyPath { get; }

		protected abstract string _outputTextIfNotFound { get; }

		protected abstract bool _copyCondition { get; }

		protected abstract string _outputTextIfCopyConditionNotMet { get; }

		/// <summary>
		/// Null puts the copy in the dump root itself; any other value names a subfolder.
		/// </summary>
		protected abstract string _directoryNameDestinationFolder { get; }

		protected override Task collectDumpsAsync(string dumpsTemporaryPath)
		{
			return Task.Run(() =>
			{
				// This is checked first, so when the condition fails the path is never probed.
				if (!_copyCondition)
				{
					writeOutputText(dumpsTemporaryPath, _outputTextIfCopyConditionNotMet);
					return;
				}

				if (!_fileService.FileExists(_toCopyPath) && !_fileService.DirectoryExists(_toCopyPath))
				{
					writeOutputText(dumpsTemporaryPath, _outputTextIfNotFound);
					return;
				}

				copy(dumpsTemporaryPath);
			});
		}

		private void copy(string dumpsTemporaryPath)
		{
			var destinationDirectory = _directoryNameDestinationFolder == null
				? dumpsTemporaryPath
				: Path.Combine(dumpsTemporaryPath, _directoryNameDestinationFolder);
			_fileService.CreateDirectory(destinationDirectory);

			// Only the source's last segment is kept: with _toCopyPath C:\Logs\setup.log and
			// folder Logs, the copy is <dump>\Logs\setup.log.
			var destinationPath = Path.Combine(destinationDirectory, Path.GetFileName(_toCopyPath));
			if (_fileService.IsDirectory(_toCopyPath))
			{
				// No extensions are passed, so extensionsToSkip arrives as an empty array.
				_fileService.CopyDirectory(_toCopyPath, destinationPath);
			}
			else
			{
				_fileService.CopyFile(_toCopyPath, destinationPath);
			}
		}

		private void writeOutputText(string dumpsTemporaryPath, string text)
		{
			_fileService.AppendLine(Path.Combine(dumpsTemporaryPath, $"{Name}.txt"), text);
		}
	}
}
