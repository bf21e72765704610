/*
 * Connects the shared multiple-rewards mediator logic to PveMapMultipleRewardsView by forwarding
 * each grid and label hook to the injected view. PveMapDetailsView also calls it directly to add
 * reward items and to toggle the already-received overlay.
 */
using UnityEngine;

namespace RalveZa
{
	public class PveMapMultipleRewardsMediator : MultipleRewardsBaseMediator
	{
		[Inject] public PveMapMultipleRewardsView view { get; set; }

		protected override void SetRewardName (string name)
		{
			view.SetRewardName(name);
		}
	
		protected override GameObject AddChildToGrid (InventoryCategoryBase category)
		{
			return view.AddChildToGrid(category);
		}
	
		/// <summary>
		/// xpAmount is not passed on to the view.
		/// </summary>
		protected override void AddReward (InventoryCategoryBase category, string name, string spritename, long xpAmount)
		{
			view.AddReward(category, name, spritename);
		}
	
		protected override void UpdateGrid ()
		{
			view.UpdateGrid();
		}
	
		protected override SpringPanel GetSpringPanel ()
		{
			return view.GetSpringPanel();
		}
	
		protected override void RegisterListeners ()
		{
			
		}
		public void SetReceivedOverlayActive (bool isActive)
		{
			view.SetReceivedOverlayActive(isActive);
		}
	}
}
