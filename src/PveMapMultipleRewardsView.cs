/*
 * Holds the grid of reward cells in the PvE map details and builds each cell from a prefab chosen
 * by inventory category. The grid is emptied on each enable and on each details Refresh, then
 * refilled through its mediator as reward replies arrive. repositionNow is set so the UIGrid lays
 * the cells out again.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class PveMapMultipleRewardsView : View
	{
		public UILabel rewardName;
		public InputDetectable okButton;
		public List<RewardView> rewards;
		public UIGrid gridView;
		public GameObject attachmentRewardPrefab;
		public GameObject unitRewardPrefab;
		public GameObject currencyRewardPrefab;
		public GameObject upgradeRewardPrefab;
		public GameObject dailyQuestPrefab;
		public GameObject alreadyReceivedGO;
		
		protected virtual void OnEnable ()
		{	
			RemoveAllRewards();
		}
	
		public void RemoveAllRewards ()
		{
			// Children are gathered first and then destroyed. Destroy takes effect at the end of
			// the frame, so the children still count as grid children until then.
			List<GameObject> children = new List<GameObject>();
			foreach (Transform child in gridView.transform)
			{
				children.Add(child.gameObject);
			}
	
			children.ForEach(child => Destroy(child));
		}
	
		public void SetRewardName(string name)
		{
			rewardName.GetComponent<LocalizedLabel>().SetLabel(name);
		}
	
		public void UpdateGrid ()
		{
			gridView.repositionNow = true;
		}
	
		public SpringPanel GetSpringPanel ()
		{
			return GetComponentInChildren<SpringPanel>();
		}
	
		public GameObject AddChildToGrid (InventoryCategoryBase category)
		{	
			GameObject prefab = null;
	
			// CEO_BAY shares the currency prefab, and any category other than the three listed
			// passes a null prefab to AddChild.
			if (category == InventoryCategory.CEO_BAY) prefab = currencyRewardPrefab;
			if (category == InventoryCategory.CURRENCY) prefab = currencyRewardPrefab;
			if (category == InventoryCategory.ATTACHMENT) prefab = attachmentRewardPrefab;
			
			return NGUITools.AddChild(gridView.gameObject, prefab);
		}
		
		public void AddReward (InventoryCategoryBase type, string name, string spriteName)
		{
			GameObject rewardGO = null;
			// Callers must pass UNIT, CURRENCY, ATTACHMENT or UPGRADE; any other type leaves
			// rewardGO null, and the GetComponent call below throws a NullReferenceException.
			if(type == InventoryCategory.UNIT)
			{
				rewardGO = NGUITools.AddChild(gridView.gameObject, unitRewardPrefab);
			}
			else if(type == InventoryCategory.CURRENCY)
			{
				rewardGO = NGUITools.AddChild(gridView.gameObject, currencyRewardPrefab);
			}
			else if(type == InventoryCategory.ATTACHMENT)
			{
				rewardGO = NGUITools.AddChild(gridView.gameObject, attachmentRewardPrefab);
			}
			else if(type == InventoryCategory.UPGRADE)
			{
				rewardGO = NGUITools.AddChild(gridView.gameObject, upgradeRewardPrefab);
			}
			GachaRewardView rewardView = rewardGO.GetComponent<GachaRewardView>();
			rewardView.rewardLabel.GetComponent<LocalizedLabel>().SetLabel(name);
			// Currency and upgrade cells keep the image that comes with their prefab.
			if(type != InventoryCategory.CURRENCY && type != InventoryCategory.UPGRADE)
			{
				rewardView.SetImage(spriteName);
			}
			rewardGO.transform.parent = gridView.transform;
			gridView.repositionNow = true;
		}

		public void SetReceivedOverlayActive (bool active)
		{
			alreadyReceivedGO.SetActive(active);
		}
	}
}
