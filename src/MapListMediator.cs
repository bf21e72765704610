using UnityEngine;
using strange.extensions.injector.api;

namespace RalveZa
{
	/// <summary>
	/// Binds the sibling MapsListViewDataSource, when there is one, to the view and injects its
	/// fields on registration.
	/// </summary>
	public class MapListMediator : ListenerMediator
	{
		[Inject]
		public MapListView view { get; set; }

		[Inject]
		public IInjectionBinder injectionBinder { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();

			MapsListViewDataSource dataSource = GetComponent<MapsListViewDataSource>();
			if (dataSource != null && view.listViewDataSource == null)
			{
				injectionBinder.injector.Inject(dataSource);
				view.listViewDataSource = dataSource;
			}
		}
	}
}
