using System;
using MvaAppShared.Logging;
using System.Threading.Tasks;

namespace MvaAppNetFrameworkShared.Services.Diagnose.DumpCollectors
{
	/// <summary>
	/// Wraps each collection so that a failure is logged instead of propagating to the caller,
	/// and one broken collector does not stop the others.
	/// </summary>
	public abstract class DumpCollectorBase
	{
		protected readonly ILoggerService _loggerService;

		public DumpCollectorBase(ILoggerService loggerService)
		{
			_loggerService = loggerService;
		}

		public abstract string Name { get; }

		public async Task CollectDumpsAsync(string dumpsTemporaryPath)
		{
			try
			{
				_loggerService.Log($"Collecting dumps: {Name}");
				await collectDumpsAsync(dumpsTemporaryPath);
				_loggerService.Log($"Collecting dumps finished ({Name})");
			}
			catch (Exception ex)
			{
				_loggerService.Log($"Exception during collecting dumps {Name}: {ex}", MessageSeverity.Error);
			}
		}

		protected abstract Task collectDumpsAsync(string dumpsTemporaryPath);
	}
}
