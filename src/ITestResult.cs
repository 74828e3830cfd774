/// <summary>
/// Read-only view of one test result: state, message, names, success, execution, duration and stack
/// trace.
/// </summary>
public interface ITestResult
{
    UnityTest.TestResultState ResultState { get; }

    string Message { get; }

    bool Executed { get; }

    string Name { get; }

    string FullName { get; }

    bool IsSuccess { get; }

    double Duration { get; }

    string StackTrace { get; }
}
