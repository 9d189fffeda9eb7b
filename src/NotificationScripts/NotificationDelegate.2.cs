namespace NotificationScripts
{
	/// <summary>
	/// Handler signature for observers registered through INotificationManager.
	/// </summary>
	public delegate void NotificationDelegate(Notification p_notification);
}
