/*
 * Creates a GameObject holding a notification manager component on the first call, using the type
 * a subclass names, and returns that same instance afterwards.
 */
using QuaneLio.Common.Notifications.API;
using UnityEngine;

namespace QuaneLio.MahjongBase.Notifications.Impl
{
    public abstract class MahjongLocalNotificationManager
    {
        /// <summary>
        /// Static, so all subclasses share one manager, built from the type of whichever subclass
        /// calls Make first.
        /// </summary>
        private static ILocalNotificationManager instance;

        protected abstract System.Type AndroidLocalNotificationManagerType
        {
            get;
        }

        public ILocalNotificationManager Make()
        {
            if(instance == null)
            {
                GameObject localNotificationManager = 
                    new GameObject("LocalNotificationManager");
                
                instance = 
                    localNotificationManager.AddComponent(AndroidLocalNotificationManagerType) 
                    as ILocalNotificationManager;
            }

            return instance;
        }
    }
}
