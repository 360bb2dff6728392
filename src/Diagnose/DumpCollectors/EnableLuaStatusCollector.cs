/*
 * Records the EnableLUA value read from the known-registry handler as one line, such as
 * "EnableLUA: <value>", appended to EnableLUA_status.txt in the dump folder. The read and the
 * write run on a worker task, and that Task is returned to the caller.
 */
using System.IO;
using MvaAppShared.Logging;
using System.Threading.Tasks;

namespace MvaAppNetFrameworkShared.Services.Diagnose.DumpCollectors
{
	public class EnableLuaStatusCollector : DumpCollectorBase
	{
		private readonly IKnownRegsHandler _knownRegsHandler;
		private readonly IFileService _fileService;

		public EnableLuaStatusCollector(
			ILoggerService loggerService,
			IKnownRegsHandler knownRegsHandler,
			IFileService fileService)
			: base(loggerService)
		{
			_knownRegsHandler = knownRegsHandler;
			_fileService = fileService;
		}

		public override string Name => "Enable LUA status";

		protected override Task collectDumpsAsync(string dumpsTemporaryPath)
		{
			return Task.Run(() => 
			{
				_fileService.AppendLine(getOutputPath(dumpsTemporaryPath), $"EnableLUA: {_knownRegsHandler.EnableLUA}");
			});
		}

		private string getOutputPath(string dumpsTemporaryPath)
		{
			return Path.Combine(dumpsTemporaryPath, "EnableLUA_status.txt");
		}
	}
}
