/*
 * Declares an observer contract keyed by notification name: delegates register and unregister per
 * name, and notifications are posted by name, optionally with a Notification payload.
 */
namespace NotificationScripts
{
	public interface INotificationManager
	{
		void AddObserver(NotificationDelegate p_notificationDelegate, string p_notificationName);

		void RemoveObserver(NotificationDelegate p_notificationDelegate, string p_notificationName);

		void PostNotification(string p_notificationName, Notification p_notification);

		void PostNotification(string p_notificationName);
	}
}
