/*
 * Signature observers supply to receive a posted Notification.
 */
namespace NotificationScripts
{
    public delegate void NotificationDelegate(Notification p_notification);
}
