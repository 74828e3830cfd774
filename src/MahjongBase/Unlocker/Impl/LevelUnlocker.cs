/*
 * Unlocks the next level after a two-day wait that passes while the app is in the background, and
 * reminds the player with scheduled local notifications. Make stores the four collaborators in
 * static fields and creates one persistent GameObject carrying this component, and Unity's
 * lifecycle callbacks then drive it. Going to the background (pause or quit) stores the absolute
 * unlock time in PlayerPrefs and schedules reminders. Coming to the foreground (start or resume)
 * unlocks a level if that time has passed, then clears the stored time and cancels pending
 * reminders. Listeners learn of an unlock through LevelUnlocked.
 */
using QuaneLio.Common.Campaigns;
using QuaneLio.Common.Campaigns.Model;
using QuaneLio.Common.Notifications.API;
using QuaneLio.Common.Utils;
using QuaneLio.MahjongBase.Analytics;
using QuaneLio.MahjongBase.Model;
using QuaneLio.MahjongBase.Unlocker.API;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QuaneLio.MahjongBase.Unlocker.Impl
{
    public class LevelUnlocker : MonoBehaviour, ILevelUnlocker
    {
        /// <summary>
        /// PlayerPrefs key of the pending unlock time, stored as DateTime ticks; it is absent when
        /// no unlock is pending.
        /// </summary>
        const string PlayerPrefsKeyLevelUnlockScheduledDate = "com.lorvovan.mahjongbase.unlocker.LevelUnlockScheduledDate";

        /// <summary>
        /// The component returned by Make; the statics below are assigned only when this is first
        /// created.
        /// </summary>
        static LevelUnlocker instance;
        static ILevelUnlockerStringProvider stringProvider;
        static MahjongAnalyticsManager analyticsManager;
        static ILocalNotificationManager localNotificationManager;
        static UnlockManager unlockManager;

        public event EventHandler<LevelUnlockedEventArgs> LevelUnlocked;

        protected virtual void Awake()
        {
            // Keeps the component alive across scene loads, so its lifecycle callbacks keep firing
            // for the whole session.
            DontDestroyOnLoad(gameObject);

            Init();
        }

        protected virtual void Start()
        {
            HandleAppStarted();
        }

        protected virtual void OnApplicationPause(bool applicationPaused)
        {
            if (applicationPaused)
                HandleAppPaused();
            else
                HandleAppResumed();
        }

        protected virtual void OnApplicationQuit()
        {
            HandleAppQuit();
        }

        protected virtual void OnLevelUnlocked(LevelUnlockedEventArgs e)
        {
            // Copying the delegate first means a listener removed between the null check and the
            // call cannot cause a null invocation.
            var handler = LevelUnlocked;
            if (handler != null)
                handler(this, e);
        }

        void Init()
        {
            localNotificationManager.AppLaunchedByLocalNotification += (sender, e) =>
            {
                Debug.Log("AppLaunchedByLocalNotification");
            };
        }

        void HandleAppStarted()
        {
            localNotificationManager.HandleAppStarted();
            HandleAppEnteredForeground(true);
        }

        void HandleAppResumed()
        {
            localNotificationManager.HandleAppResumed();
            HandleAppEnteredForeground();
        }

        void HandleAppPaused()
        {
            localNotificationManager.HandleAppPaused();
            HandleAppEnteredBackground();
        }

        void HandleAppQuit()
        {
            localNotificationManager.HandleAppQuit();
            HandleAppEnteredBackground();
        }

        void HandleAppEnteredForeground(bool launched = false)
        {
            // Null when nothing was scheduled, for example on a first launch or after an earlier
            // foreground event cleared the key.
            var scheduledUnlockTicks = ReadFromDisk(PlayerPrefsKeyLevelUnlockScheduledDate);

            // The stored value holds DateTime ticks and is compared against local time.
            if (scheduledUnlockTicks != null
                && DateTime.Now >= new DateTime(scheduledUnlockTicks.Value)
                && unlockManager.CanUnlockNextLevel())
            {
                // At most one level is unlocked per foreground event, however long the app stayed
                // away.
                NotifyLevelUnlocked(unlockManager.UnlockNextLevel());
            }

            // The time and reminders are cleared even when nothing unlocked, so a stale time
            // cannot unlock on a later resume; the next background event schedules afresh.
            SaveToDisk(PlayerPrefsKeyLevelUnlockScheduledDate, null);
            localNotificationManager.CancelAllNotifications();
        }

        void HandleAppEnteredBackground()
        {
            // Cancelling before scheduling lets consecutive background events, such as a pause
            // followed by quit, each start from an empty reminder set.
            localNotificationManager.CancelAllNotifications();

            if (unlockManager.CanUnlockNextLevel())
            {
                var timeSpanFromNow = MakeLevelUnlockTimeSpanFromNow();

                // Stored as absolute local time, so the foreground check works whether the app was
                // only paused or was closed.
                SaveToDisk(PlayerPrefsKeyLevelUnlockScheduledDate, DateTime.Now.Add(timeSpanFromNow).Ticks);
                localNotificationManager.ScheduleLocalNotifications(MakeNotificationsMetadata(timeSpanFromNow));
            }
        }

        void NotifyLevelUnlocked(Level level)
        {
            analyticsManager.LogLevelUnlocked();

            OnLevelUnlocked(new LevelUnlockedEventArgs(level));
        }

        /// <summary>
        /// Returns the wait before unlocking. If now plus two days falls strictly between 10:00 and
        /// 22:00, the wait is exactly two days; otherwise it is the time until 20:00 on that later
        /// day. Starting at 15:00 gives two days. Starting at 08:00, the unlock would land at
        /// 08:00, so it moves to 20:00 that day, two days twelve hours away. Starting at 23:00, it
        /// moves back to 20:00, one day twenty-one hours away. Exactly 10:00 or 22:00 also falls to
        /// 20:00.
        /// </summary>
        TimeSpan MakeLevelUnlockTimeSpanFromNow()
        {
            TimeSpan unlockPeriod = TimeSpan.FromDays(2);
            TimeSpan notificationStartTimeSpan = TimeSpan.FromHours(10);
            TimeSpan notificationEndTimeSpan = TimeSpan.FromHours(12);
            TimeSpan nextNotificationStartTimeSpan = TimeSpan.FromHours(20);
            DateTime dateNow = DateTime.Now;

            DateTime dateOnUnlockingTime = dateNow.Add(unlockPeriod);
            DateTime notificationLowerTimeLimit = dateOnUnlockingTime.Date.Add(notificationStartTimeSpan);
            DateTime notificationHigherTimeLimit = notificationLowerTimeLimit.Add(notificationEndTimeSpan);

            if (dateOnUnlockingTime > notificationLowerTimeLimit && dateOnUnlockingTime < notificationHigherTimeLimit)
            {
                return unlockPeriod;
            }

            return dateOnUnlockingTime.Date.Add(nextNotificationStartTimeSpan).Subtract(DateTime.Now);
        }

        TimeSpan LevelUnlockTimeSpanRepeatInterval { get { return TimeSpan.FromDays(5); } }

        IList<LocalNotificationMetadata> MakeNotificationsMetadata(TimeSpan timeSpanFromNow)
        {
            // Reminders fall at the unlock time and then every five days, eight in all, with the
            // last at 35 days after the unlock.
            var repeatIntervalTicks = LevelUnlockTimeSpanRepeatInterval.Ticks;
            return new List<LocalNotificationMetadata>() {
                new LocalNotificationMetadata (notificationTitle, notificationMessage, timeSpanFromNow),
                new LocalNotificationMetadata (notificationTitle, notificationMessage, timeSpanFromNow.Add (TimeSpan.FromTicks (1 * repeatIntervalTicks))),
                new LocalNotificationMetadata (notificationTitle, notificationMessage, timeSpanFromNow.Add (TimeSpan.FromTicks (2 * repeatIntervalTicks))),
                new LocalNotificationMetadata (notificationTitle, notificationMessage, timeSpanFromNow.Add (TimeSpan.FromTicks (3 * repeatIntervalTicks))),
                new LocalNotificationMetadata (notificationTitle, notificationMessage, timeSpanFromNow.Add (TimeSpan.FromTicks (4 * repeatIntervalTicks))),
                new LocalNotificationMetadata (notificationTitle, notificationMessage, timeSpanFromNow.Add (TimeSpan.FromTicks (5 * repeatIntervalTicks))),
                new LocalNotificationMetadata (notificationTitle, notificationMessage, timeSpanFromNow.Add (TimeSpan.FromTicks (6 * repeatIntervalTicks))),
                new LocalNotificationMetadata (notificationTitle, notificationMessage, timeSpanFromNow.Add (TimeSpan.FromTicks (7 * repeatIntervalTicks)))
            };
        }

        string notificationTitle { get { return stringProvider.NotificationTitle; } }

        string notificationMessage { get { return stringProvider.NotificationMessage; } }

        /// <summary>
        /// A null value deletes the key, which ReadFromDisk then reports as null. PlayerPrefs
        /// failures are logged and swallowed, so whatever was stored before stays in place.
        /// </summary>
        void SaveToDisk(string key, long? ticks)
        {
            try
            {
                if (ticks != null)
                    PlayerPrefsHelper.SetLong(key, ticks.Value);
                else
                    PlayerPrefs.DeleteKey(key);
            }
            catch (PlayerPrefsException ex)
            {
                Debug.LogException(ex);
            }
        }

        long? ReadFromDisk(string key)
        {
            return PlayerPrefs.HasKey(key)
                ? PlayerPrefsHelper.GetLong(key)
                : (long?)null;
        }

        /// <summary>
        /// Checks all four dependencies even when an instance already exists, but assigns them only
        /// on the first call; later calls return the existing instance and ignore their arguments.
        /// </summary>
        public static LevelUnlocker Make(ILevelUnlockerStringProvider stringProvider, MahjongAnalyticsManager analyticsManager, ILocalNotificationManager localNotificationManager, UnlockManager unlockManager)
        {
            if (stringProvider == null)
                throw new ArgumentNullException("stringProvider");
            if (analyticsManager == null)
                throw new ArgumentNullException("analyticsManager");
            if (localNotificationManager == null)
                throw new ArgumentNullException("localNotificationManager");
            if (unlockManager == null)
                throw new ArgumentNullException("unlockManager");

            if (instance == null)
            {
                LevelUnlocker.stringProvider = stringProvider;
                LevelUnlocker.analyticsManager = analyticsManager;
                LevelUnlocker.localNotificationManager = localNotificationManager;
                LevelUnlocker.unlockManager = unlockManager;

                // AddComponent runs Awake at once, and Awake's Init subscribes through
                // localNotificationManager, so the statics must be assigned above before this
                // point.
                var lu = new GameObject("LevelUnlocker");
                instance = lu.AddComponent<LevelUnlocker>();
            }

            return instance;
        }
    }
}
