/*
 * Builds one status line from an IWindowsServiceHandler on a thread-pool task. It appends that
 * line to a text file whose name comes from Name, which is built from the handler's friendly name.
 * An exception raised inside the task reaches DumpCollectorBase, which logs it.
 */
using System.IO;
using MvaAppShared.Logging;
using System.Threading.Tasks;
using MvaAppNetFrameworkShared.Services.WindowsServices;

namespace MvaAppNetFrameworkShared.Services.Diagnose.DumpCollectors
{
	/// <summary>
	/// Writes one line about a Windows service: its name, whether it is installed, its status when
	/// it is, then what the subclass adds.
	/// </summary>
	public abstract class ServiceStatusCollectorBase : DumpCollectorBase
	{
		private readonly IFileService _fileService;
		private readonly IWindowsServiceHandler _windowsServiceHandler;

		public ServiceStatusCollectorBase(
			ILoggerService loggerService,
			IFileService fileService,
			IWindowsServiceHandler windowsServiceHandler)
			: base(loggerService)
		{
			_fileService = fileService;
			_windowsServiceHandler = windowsServiceHandler;
		}

		/// <summary>
		/// For "Intel Audio Service" this gives "Intel Audio Service status", and the file "Intel
		/// Audio Service status.txt".
		/// </summary>
		public override string Name => $"{_windowsServiceHandler.ServiceFriendlyName} status";

		/// <summary>
		/// The text is appended directly after the status with no separator, so an override must
		/// supply its own leading punctuation or space.
		/// </summary>
		protected virtual string additionalText => string.Empty;

		protected override Task collectDumpsAsync(string dumpsTemporaryPath)
		{
			return Task.Run(() =>
			{
				var text = $"{_windowsServiceHandler.ServiceFriendlyName}: available: {_windowsServiceHandler.IsServiceAvailable}";
				// The status is added only in this branch, so a missing service yields just "Name:
				// available: False".
				if (_windowsServiceHandler.IsServiceAvailable)
				{
					text += $", status: {_windowsServiceHandler.Service.Status}";
				}

				_fileService.AppendLine(Path.Combine(dumpsTemporaryPath, $"{Name}.txt"), text + additionalText);
			});
		}
	}
}
