using System.Collections;

namespace NotificationScripts
{
    /// <summary>
    /// Keeps the observers of each notification name and posts to them.
    /// </summary>
    public class ObjectNotificationManager : INotificationManager
    {
        /// <summary>
        /// The delegates registered under each notification name, combined into one.
        /// </summary>
        readonly Hashtable _observers = new Hashtable();

        public void AddObserver(NotificationDelegate p_notificationDelegate, string p_notificationName)
        {
            _observers[p_notificationName] = (NotificationDelegate)_observers[p_notificationName] + p_notificationDelegate;
        }

        public void RemoveObserver(NotificationDelegate p_notificationDelegate, string p_notificationName)
        {
            _observers[p_notificationName] = (NotificationDelegate)_observers[p_notificationName] - p_notificationDelegate;
        }

        public void PostNotification(string p_notificationName, Notification p_notification)
        {
            NotificationDelegate observers = (NotificationDelegate)_observers[p_notificationName];
            if (observers != null)
            {
                observers(p_notification);
            }
        }

        public void PostNotification(string p_notificationName)
        {
            PostNotification(p_notificationName, Notification.Empty);
        }
    }
}
