/*
 * Test outcome states, plus the contract for a test or test group on a GameObject; Inconclusive is
 * the enum's default value.
 */
using UnityEngine;

namespace UnityTest
{
    public enum TestResultState
    {
        Inconclusive,
        NotRunnable,
        Skipped,
        Ignored,
        Success,
        Failure,
        Error,
        Cancelled
    }

    /// <summary>
    /// Comparable to itself so components can be ordered; its exception and assertion queries
    /// decide whether a test counts as a success.
    /// </summary>
    public interface ITestComponent: System.IComparable<ITestComponent>
    {
        void EnableTest(bool enable);
        bool IsTestGroup();
        GameObject gameObject { get; }
        string Name { get; }
        ITestComponent GetTestGroup();
        bool IsExceptionExpected(string exceptionType);
        bool ShouldSucceedOnException();
        double GetTimeout();
        bool IsIgnored();
        bool ShouldSucceedOnAssertions();
        bool IsExludedOnThisPlatform();
    }

}
