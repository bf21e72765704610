/*
 * On registration it takes the FriendsListViewDataSource on the same GameObject, sets it as the
 * list's data source and fills its [Inject] members, so Display can build friend cells.
 */
using UnityEngine;
using strange.extensions.injector.api;

namespace RalveZa
{
	public class FriendsListMediator : ListenerMediator
	{
		[Inject]
		public FriendsListView view { get; set; }

		[Inject]
		public IInjectionBinder injectionBinder { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();
			view.listViewDataSource = GetComponent<FriendsListViewDataSource>();
			injectionBinder.injector.Inject(view.listViewDataSource);
		}
	}
}
