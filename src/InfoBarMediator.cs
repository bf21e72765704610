/*
 * Mediator that only receives the injected info bar view.
 */
using strange.extensions.mediation.impl;


namespace RalveZa {
	public class InfoBarMediator : ListenerMediator {

        [Inject]
		public InfoBarView view { get; set;} 

	}
}
