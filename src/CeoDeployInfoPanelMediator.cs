/*
 * Toggles the view's secondary info panel when either info input is clicked.
 */
using strange.extensions.mediation.impl;
using RalveZa;
using strange.extensions.meta.api;

namespace RalveZa
{
	public class CeoDeployInfoPanelMediator : ListenerMediator
	{
		[Inject]
		public CeoDeployInfoPanelView view { get; set; }

		protected override void RegisterListeners()
		{
			base.RegisterListeners ();
			// Either input may be unassigned; only assigned ones are listened to.
			if(view.primaryInfoInput != null)
			{
				RegisterListener(view.primaryInfoInput.inputClickSignal, OnMoreInfo);
			}
			if(view.secondaryInfoInput != null)
			{
				RegisterListener(view.secondaryInfoInput.inputClickSignal, OnMoreInfo);
			}
		}						
		
		/// <summary>
		/// Shared by both inputs, so a click on either flips the same shown/hidden state; it starts
		/// hidden.
		/// </summary>
		private bool moreInfoShown = false;
		
		private void OnMoreInfo(InputDetectable input)
		{
			if(!moreInfoShown) 
				view.presentable.ShowSecondaryInfo(view.secondaryInfoPanel, false);
			else
				view.presentable.HideSecondaryInfo(view.secondaryInfoPanel, false);
			moreInfoShown = !moreInfoShown;
		}
	}
}
