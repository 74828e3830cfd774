// Stand-in for Unity Test Tools' UnityTest.TestResult: named by ITestRunnerCallback, never built or used.
namespace UnityTest
{
	public class TestResult
	{
	}
}
