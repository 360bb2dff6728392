/*
 * Common base for problem detectors. Subclasses supply a name, repair flags and error detection,
 * and may override omission and the repair step. TryResolveProblem wraps the repair in start and
 * finish log lines, and it logs any exception instead of letting it escape.
 */
using System;
using System.ServiceProcess;
using MvaAppShared.Logging;

namespace MvaAppNetFrameworkShared.Services.Diagnose.ProblemDetectors
{
	public abstract class ProblemDetectorBase : IProblemDetector
	{
		private readonly ILoggerService _loggerService;

		public abstract string Name { get; }

		public abstract bool CanResolveProblem { get; }

		public abstract bool IsAarServiceRestartNeededAfterRepair { get; }

		public abstract bool IsOsRestartNeededAfterRepair { get; }

		public ProblemDetectorBase(ILoggerService loggerService)
		{
			_loggerService = loggerService;
		}

		public virtual bool ShouldBeOmmited(ProblemDetectionContext context)
		{
			return false;
		}

		public abstract string[] GetErrors(ProblemDetectionContext context);

		public void TryResolveProblem(ProblemDetectionContext context)
		{
			try
			{
				_loggerService.Log($"Trying to resolve problem: {Name}");
				resolveProblem(context);
				_loggerService.Log($"Trying to resolve problem finished ({Name})");
			}
			catch (System.TimeoutException ex)
			{
				// Both the System and the System.ServiceProcess timeout types are logged at Error
				// severity, below the Critical used for other exceptions.
				logTimeoutError(ex);
			}
			catch (System.ServiceProcess.TimeoutException ex)
			{
				logTimeoutError(ex);
			}
			catch (Exception ex)
			{
				_loggerService.Log($"Exception during resolving problem {Name}: {ex}", MessageSeverity.Critical);
			}
		}

		/// <summary>
		/// Does nothing by default, so a detector without an override only logs the start and
		/// finish lines.
		/// </summary>
		protected virtual void resolveProblem(ProblemDetectionContext context)
		{
		}

		private void logTimeoutError(Exception ex)
		{
			_loggerService.Log($"Timeout during resolving problem: {Name}: {ex}", MessageSeverity.Error);
		}
	}
}
