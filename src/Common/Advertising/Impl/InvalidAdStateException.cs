/*
 * Thrown by the load coroutine when a load starts outside Unloaded.
 */
using System;

namespace QuaneLio.Common.Advertising.Impl
{
    public class InvalidAdStateException : Exception
    {
        public InvalidAdStateException(string message) : base(message)
        {
        }
    }
}
