using System;
using System.Collections;

namespace QuaneLio.Common.Utils
{
    /// <summary>
    /// Tells whether the Internet can be reached. This build makes no network I/O (the ad and
    /// analytics services are local stand-ins), so the answer is always "connected"; it is given
    /// on the next frame by the returned task, which the caller may yield on.
    /// </summary>
    public static class InternetConnectivityChecker
    {
        public static Task CheckConnectivity(Action<bool> onResult)
        {
            return new Task(Check(onResult), true);
        }

        private static IEnumerator Check(Action<bool> onResult)
        {
            if (onResult != null)
            {
                onResult(true);
            }
            yield break;
        }
    }
}
