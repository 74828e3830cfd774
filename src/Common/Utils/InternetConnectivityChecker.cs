using System;
using System.Collections;
using UnityEngine;

namespace QuaneLio.Common.Utils
{
    /// <summary>
    /// Tells whether the Internet can be reached, as the device reports it; the answer is given on
    /// the next frame by the returned task, which the caller may yield on.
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
                onResult(Application.internetReachability != NetworkReachability.NotReachable);
            }
            yield break;
        }
    }
}
