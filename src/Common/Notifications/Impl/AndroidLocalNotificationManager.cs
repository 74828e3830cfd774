/*
 * Schedules repeating local notifications on Android through a Java helper class reached by
 * Unity's Java bridge. Awake builds the proxy from a class name that a subclass supplies, and
 * schedule and cancel calls are forwarded to it. On other platforms the proxy skips every Java
 * call, so scheduling and cancelling do nothing. The lifecycle hooks are left empty.
 */
using System;
using System.Collections.Generic;
using QuaneLio.Common.Notifications.API;
using UnityEngine;

namespace QuaneLio.Common.Notifications.Impl
{
    public abstract class AndroidLocalNotificationManager : LocalNotificationManager
    {
        private NotificationAndroidProxy notificationAndroidProxy;

        protected override void Awake()
        {
            base.Awake();
            notificationAndroidProxy = new NotificationAndroidProxy(NotificationAndroidProxyClassName);
        }

        public override void CancelAllNotifications()
        {
            notificationAndroidProxy.CancelAllNotifications();
        }

        /// <summary>
        /// Only the first two entries are read. The first gives the title, message and initial
        /// delay, and the gap between the second and first offsets becomes the repeat interval. For
        /// example, offsets of 1 hour and 25 hours give 3,600,000 ms initial and 86,400,000 ms
        /// repeat.
        /// </summary>
        public override void ScheduleLocalNotifications(IList<LocalNotificationMetadata> notificationsMetadata)
        {
            if (notificationsMetadata.Count < 2)
            {
                throw new ArgumentException("notificationsMetadata.Count must be >= 2");
            }

            string title = notificationsMetadata[0].Title;
            string text = notificationsMetadata[0].Message;
            // The int casts hold offsets up to int.MaxValue milliseconds, about 24.8 days; for
            // larger values the result of the cast is unspecified.
            int initialMillisecondsInterval = (int)notificationsMetadata[0].TimeSpanFromNow.TotalMilliseconds;
            int repeatMillisecondsInterval = (int)notificationsMetadata[1].TimeSpanFromNow.TotalMilliseconds - initialMillisecondsInterval;
            notificationAndroidProxy.ScheduleNotifications(initialMillisecondsInterval, repeatMillisecondsInterval, title, text);
        }

        protected abstract string NotificationAndroidProxyClassName { get; }

        public override void HandleAppStarted() { }
        public override void HandleAppResumed() { }
        public override void HandleAppPaused() { }
        public override void HandleAppQuit() { }
    }

    internal class NotificationAndroidProxy
    {
        private AndroidJavaObject proxy;

        public NotificationAndroidProxy(string className)
        {
            if (string.IsNullOrEmpty(className))
            {
                throw new ArgumentException("className must not be null or empty");
            }
            // Off Android the proxy stays unset, and each method below skips its Java call.
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaObject activity;
                using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    // The current activity is later passed to the Java singleton as its context;
                    // the AndroidJavaClass wrappers are disposed after use.
                    activity = player.GetStatic<AndroidJavaObject>("currentActivity");
                }
                using (var classInstance = new AndroidJavaClass(className))
                {
                    if (classInstance != null)
                    {
                        // The Java class must expose a static instance() method that returns its
                        // singleton.
                        proxy = classInstance.CallStatic<AndroidJavaObject>("instance");
                        proxy.Call("setContext", activity);
                    }
                }
            }
        }

        public void ScheduleNotifications(int initialMillisecondsInterval, int repeatMillisecondsInterval, string title, string text)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                proxy.Call("scheduleNotifications", initialMillisecondsInterval, repeatMillisecondsInterval, title, text);
            }
        }

        public void CancelAllNotifications()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                proxy.Call("cancelAllNotifications");
            }
        }
    }
}
