/*
 * On registration it takes the BattlesListViewDataSource component on the same GameObject, gives
 * it to the view, and fills its [Inject] members. Without this, Display would have no data source
 * to build cells from.
 */
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class BattleListMediator : ListenerMediator
	{
		[Inject]
		public BattleListView view { get; set; }

		[Inject]
		public IInjectionBinder injectionBinder { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();
			view.listViewDataSource = GetComponent<BattlesListViewDataSource>();
            injectionBinder.injector.Inject(view.listViewDataSource);
		}
	}
}
