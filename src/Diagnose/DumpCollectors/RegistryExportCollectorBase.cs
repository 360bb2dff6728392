using MvaAppShared.Logging;
using System.Threading.Tasks;

namespace MvaAppNetFrameworkShared.Services.Diagnose.DumpCollectors
{
	/// <summary>
	/// Exports one registry key, with its subkeys, to a .reg file in the dump through reg.exe.
	/// </summary>
	public abstract class RegistryExportCollectorBase : DumpCollectorBase
	{
		private readonly IProcessHandler _processHandler;

		public RegistryExportCollectorBase(
			ILoggerService loggerService,
			IProcessHandler processHandler)
			: base(loggerService)
		{
			_processHandler = processHandler;
		}

		protected abstract string _regToExport { get; }

		protected abstract string _errorMessage { get; }

		protected abstract string getOutputPath(string dumpsTemporaryPath);

		protected override Task collectDumpsAsync(string dumpsTemporaryPath)
		{
			return Task.Run(() =>
			{
				// /y overwrites an existing output file without asking.
				if (!_processHandler.StartAndWait("reg", $"export \"{_regToExport}\" \"{getOutputPath(dumpsTemporaryPath)}\" /y"))
				{
					_loggerService.Log(_errorMessage, MessageSeverity.Error);
				}
			});
		}
	}
}
