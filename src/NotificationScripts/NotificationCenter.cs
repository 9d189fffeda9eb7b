/*
 * Static access point for the notification system. Instance lazily creates one shared
 * ObjectNotificationManager and returns it typed as INotificationManager, so callers add
 * observers, remove them and post through that shared manager. The explicit interface members
 * forward each call to the same static manager.
 */
using System.Collections;
using UnityEngine;

namespace NotificationScripts {
    public class NotificationCenter : INotificationManager {
        static ObjectNotificationManager _instance;

        /// <summary>
        /// The private constructor keeps other code from creating instances with new.
        /// </summary>
        NotificationCenter() {
        }

        void INotificationManager.AddObserver(NotificationDelegate p_notificationDelegate, string p_notificationName) {
            _instance.AddObserver(p_notificationDelegate, p_notificationName);
        }

        void INotificationManager.RemoveObserver(NotificationDelegate p_notificationDelegate, string p_notificationName) {
            _instance.RemoveObserver(p_notificationDelegate, p_notificationName);
        }

        void INotificationManager.PostNotification(string p_notificationName, Notification p_notification) {
            _instance.PostNotification(p_notificationName, p_notification);
        }

        void INotificationManager.PostNotification(string p_notificationName) {
            _instance.PostNotification(p_notificationName);
        }

        public static INotificationManager Instance {
            get {
                // The ??= pattern creates the manager on first access and returns the same object
                // on every later access.
                return _instance ?? (_instance = new ObjectNotificationManager());
            }
        }

        readonly Hashtable _hashtable;
    }
}
