using System;

namespace NotificationScripts
{
    /// <summary>
    /// Keeps the observers of each notification name and posts to them.
    /// </summary>
    public class ObjectNotificationManager : INotificationManager
    {
        public void AddObserver(NotificationDelegate p_notificationDelegate, string p_notificationName)
        {
            throw new NotImplementedException("issue 9");
        }

        public void RemoveObserver(NotificationDelegate p_notificationDelegate, string p_notificationName)
        {
            throw new NotImplementedException("issue 9");
        }

        public void PostNotification(string p_notificationName, Notification p_notification)
        {
            throw new NotImplementedException("issue 9");
        }

        public void PostNotification(string p_notificationName)
        {
            throw new NotImplementedException("issue 9");
        }
    }
}
