/*
 * Implements the remote-notification contract with injected navigation and match services.
 * Injection calls PostConstruct, which calls RegisterListeners.
 */
using UnityEngine;

namespace RalveZa
{
    public class RemoteNotificationService : IRemoteNotificationService
    {
		[Inject] public IOperationExecutor executor { get; set; }
		[Inject] public INavigationService navigation { get; set; }
		[Inject] public GoToBattlesMenuSignal goToBattlesMenuSignal { get; set; }
		[Inject] public IMatchService matchService { get; set; }
		[Inject] public ICurrentMatchService currentMatchService { get; set; }
		[PostConstruct]
		public void PostConstruct()
		{
			RegisterListeners();
		}

		private void RegisterListeners()
		{

		}

        /// <summary>
        /// The body is empty, so calling this changes no state.
        /// </summary>
        public void SetRegisteredForNotification()
        {
		}
    }
}
