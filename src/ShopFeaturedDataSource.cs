/*
 * Declares a view holding a table controller reference, a private spawn pool field and five
 * injected services (injection binder, network, operation executor, message and audio); it defines
 * no methods.
 */
using UnityEngine;
using strange.extensions.injector.api;
using PathologicalGames;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class ShopFeaturedDataSource : View
	{
		public TableViewController tableViewController;
		private SpawnPool matchesPool;
		[Inject]
		public IInjectionBinder injectionBinder { get; set; }
		
		[Inject]
		public INetworkService networkService { get; set; }
		
		[Inject]
		public IOperationExecutor executor { get; set; }
		
		[Inject]
		public IMessageService messageService { get; set; }
		
		[Inject]
		public IAudioService audioService { get; set; }
	}
}
