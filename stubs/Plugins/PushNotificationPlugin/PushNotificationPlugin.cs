// Stands in for PushNotificationPlugin, the native plugin for remote push registration and local
// (scheduled) notifications. It answers as a device without a push service: registration hands
// back no device token. Local notifications are kept by id until their time has passed.
using System;
using System.Collections.Generic;

public static class PushNotificationPlugin
{
	public enum LOCAL_PUSH_NOTIFICATION_ID
	{
		// The movement (stamina) recovery reminder, which other callers schedule as id 1.
		MOVE_MAX = 1,
	}

	public class LocalNotification
	{
		public int id;
		public DateTime fireDate;
		public string title;
		public string body;
	}

	private static string _deviceToken = null;
	private static int _registerCount = 0;
	private static Dictionary<int, LocalNotification> _localNotifications = new Dictionary<int, LocalNotification>();

	/// <summary>The token the push service gave this device; null while there is none.</summary>
	public static string m_deviceToken
	{
		get { return _deviceToken; }
	}

	/// <summary>How often the game asked to register for remote notifications.</summary>
	public static int m_registerCount
	{
		get { return _registerCount; }
	}

	/// <summary>
	/// Asks the push service for a device token, then calls back. There is no push service, so
	/// the callback finds no token.
	/// </summary>
	public static void RegisterForNotification(Action callback)
	{
		_registerCount++;
		if (callback != null) {
			callback();
		}
	}

	public static void RegistLocalPushNotification(int id, DateTime fireDate, string title, string body)
	{
		LocalNotification notification = new LocalNotification();
		notification.id = id;
		notification.fireDate = fireDate;
		notification.title = title;
		notification.body = body;
		// A new one under the same id replaces the old.
		_localNotifications[id] = notification;
	}

	public static void UnregistLocalPushNotification(int id)
	{
		_localNotifications.Remove(id);
	}

	/// <summary>
	/// True while a notification with this id waits to be shown; once its time has passed it has
	/// been shown and is gone.
	/// </summary>
	public static bool IsRegisteredLocalPushNotification(int id)
	{
		LocalNotification notification = GetLocalPushNotification(id);
		return notification != null;
	}

	public static LocalNotification GetLocalPushNotification(int id)
	{
		LocalNotification notification;
		if (!_localNotifications.TryGetValue(id, out notification)) {
			return null;
		}
		if (notification.fireDate <= DateTime.Now) {
			_localNotifications.Remove(id);
			return null;
		}
		return notification;
	}
}
