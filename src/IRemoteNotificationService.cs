using UnityEngine;

namespace RalveZa
{
	public interface IRemoteNotificationService 
	{
		void SetRegisteredForNotification();
		void PostConstruct();
	}
}
