using System;
using UnityEngine;

namespace QuaneLio.Common.Utils
{
    /// <summary>
    /// One place for the exceptions the code catches and carries on after.
    /// </summary>
    public static class ExceptionLogger
    {
        public static void Log(Exception exception)
        {
            Debug.LogException(exception);
        }
    }
}
