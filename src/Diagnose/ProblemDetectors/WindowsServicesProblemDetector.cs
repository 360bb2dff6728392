/*
 * Checks a set of Windows service handlers for services that are unavailable or not running, and
 * repairs by starting them. Repair is offered only when every service is available, and each start
 * is given a 15-second timeout.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ServiceProcess;
using MvaAppShared.Logging;
using MvaAppNetFrameworkShared.Services.WindowsServices;

namespace MvaAppNetFrameworkShared.Services.Diagnose.ProblemDetectors
{
	public class WindowsServicesProblemDetector : ProblemDetectorBase
	{
		private readonly IWindowsServiceHandler[] _services;

		public WindowsServicesProblemDetector(
			ILoggerService loggerService,
			IEnumerable<IWindowsServiceHandler> services)
			: base(loggerService)
		{
			// Copied to an array once, so the name, the checks and the repair all iterate the same
			// fixed set.
			_services = services.ToArray();
		}

		public override string Name => $"At least one of required services unavailable/stopped: {string.Join(", ", _services.Select(x => x.ServiceFriendlyName))}";

		public override bool CanResolveProblem => _services.All(x => x.IsServiceAvailable);

		public override bool IsAarServiceRestartNeededAfterRepair => false;

		public override bool IsOsRestartNeededAfterRepair => false;

		public override string[] GetErrors(ProblemDetectionContext context)
		{
			var serviceErrors = new List<string>();
			serviceErrors.AddRange(_services
				.Where(x => !x.IsServiceAvailable)
				.Select(x => $"Service {x.ServiceFriendlyName} is unavailable"));
			// Only available services are asked for their status, so an unavailable service yields
			// one message, not both.
			serviceErrors.AddRange(_services
				.Where(x => x.IsServiceAvailable && x.Service.Status != ServiceControllerStatus.Running)
				.Select(x => $"Service {x.ServiceFriendlyName} is not running"));
			return serviceErrors.ToArray();
		}

		protected override void resolveProblem(ProblemDetectionContext context)
		{
			foreach (var service in _services)
			{
				// Every service is started, including running ones; an exception on one ends the
				// loop and TryResolveProblem logs it.
				service.Service.Start(TimeSpan.FromSeconds(15));
			}
		}
	}
}
