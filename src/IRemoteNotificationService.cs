/*
 * Contract for remote-notification registration and post-injection setup.
 */
using UnityEngine;

namespace RalveZa
{
	public interface IRemoteNotificationService 
	{
		void SetRegisteredForNotification();
		void PostConstruct();
	}
}
