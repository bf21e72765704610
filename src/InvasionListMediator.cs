/*
 * On registration it takes the InvasionListViewDataSource on the same GameObject, gives it to the
 * view and fills its [Inject] members, so Display can build invasion cells.
 */
using UnityEngine;
using strange.extensions.injector.api;

namespace RalveZa
{
	public class InvasionListMediator : ListenerMediator
	{
		[Inject]
		public InvasionListView view { get; set; }

		[Inject]
		public IInjectionBinder injectionBinder { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();
			view.listViewDataSource = GetComponent<InvasionListViewDataSource>();
			injectionBinder.injector.Inject(view.listViewDataSource);
		}
	}
}
