/*
 * Immutable description of one local notification: its title, its message and its delay measured
 * from the moment it is scheduled.
 */
using System;

namespace QuaneLio.Common.Notifications.API
{
    public class LocalNotificationMetadata
    {
        public readonly string Title;
        public readonly string Message;
        public readonly TimeSpan TimeSpanFromNow;

        public LocalNotificationMetadata(string title, string message, TimeSpan timeSpanFromNow)
        {
            this.Title = title;
            this.Message = message;
            this.TimeSpanFromNow = timeSpanFromNow;
        }
    }
}
