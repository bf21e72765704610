/*
 * Defines the per-platform calls of a OneSignal push wrapper: registration, log levels, sending,
 * reading and deleting tags, pause forwarding, id requests and dispatch of received-notification
 * JSON.
 */
using System.Collections.Generic;

public interface OneSignalPlatform
{
	void RegisterForPushNotifications();
	void SetLogLevel(OneSignal.LOG_LEVEL logLevel, OneSignal.LOG_LEVEL visualLevel);
	void SendTag(string tagName, string tagValue);
	void SendTags(IDictionary<string, string> tags);
	void GetTags();
	void DeleteTag(string key);
	void DeleteTags(IList<string> keys);
	void OnApplicationPause(bool paused);
	void IdsAvailable();
	void FireNotificationReceivedEvent(string jsonString, OneSignal.NotificationReceived notificationReceived);
}
