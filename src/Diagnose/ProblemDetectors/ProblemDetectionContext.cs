/*
 * Carries the data problem detectors read during a check: default capture device, app
 * configuration, drivers and a configuration validity flag.
 */
using System.Collections.Generic;
using MvaAppNetFrameworkShared.Models;

namespace MvaAppNetFrameworkShared.Services.Diagnose.ProblemDetectors
{
	public class ProblemDetectionContext
	{
		public IAudioDevice DefaultCaptureDevice { get; set; }

		public AppConfigurationContext AppConfigurationContext { get; set; }

		public IEnumerable<Driver> Drivers { get; set; }

		public bool IsConfigValid { get; set; }
	}
}
