/*
 * A diagnostic check with a name. It returns errors for a context, can be skipped for that
 * context, can attempt a repair and says which restarts follow the repair.
 */
namespace MvaAppNetFrameworkShared.Services.Diagnose.ProblemDetectors
{
	public interface IProblemDetector
	{
		string Name { get; }

		bool CanResolveProblem { get; }

		bool IsAarServiceRestartNeededAfterRepair { get; }

		bool IsOsRestartNeededAfterRepair { get; }

		bool ShouldBeOmmited(ProblemDetectionContext context);

		string[] GetErrors(ProblemDetectionContext context);

		void TryResolveProblem(ProblemDetectionContext context);
	}
}
