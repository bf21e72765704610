/*
 * Runs the daily login reward screen over a row of hidden reward items. Tapping one redeems the
 * login quest. The Get-all-3 button is shown only when the quest has a price; it buys the quest if
 * the player can pay and otherwise opens the shop's currency page. Each success callback builds
 * reward objects from the quest's records, places them in the items through a reveal coroutine and
 * hands the server balance to the trails service. Both reveals end by showing the dismiss button,
 * which returns to the HQ menu.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Policy;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{

	public class DailyLoginRewardMediator : ListenerMediator 
	{
		public DailyLoginRewardMediator() : base(){}

		/// <summary>
		/// Reward objects built by PopulateWithRewards, one per reward record list and in the same
		/// order. An entry is null when its product produced no object.
		/// </summary>
		private List<GameObject> rewards;
		
		[Inject]
		public DailyLoginRewardView view { get; set; }
		
		[Inject]
		public GoToHQMenuSignal goToHQMenuSignal { get; set; }
		
		[Inject]
		public IQuestService questService { get; set; }

		[Inject]
		public IInventoryService inventoryService { get; set; }

		[Inject]
		public IPurchaseService purchaseService { get; set; }
		
		[Inject]
		public IUserModel userModel { get; set; }

		[Inject]
		public IGameDataProvider<CatalogVO<ProductVO>> productCatalogData { get; set; }

		[Inject]
		public ITravelTrailsService trailsService { get; set; }

		[Inject]
		public IServerTimeService serverTimeService { get; set; }

		[Inject]
		public INavigationService navigationService { get; set; }

		[Inject]
		public UpdateBalanceSignal updateBalanceSignal { get; set; }

		/// <summary>
		/// Login quest read at config ready and used by the later handlers.
		/// </summary>
		private QuestVO questVO;
		/// <summary>
		/// Balance list from the last successful redeem or purchase, passed on by UpdateBalances.
		/// </summary>
		private List<ItemVO> updateBalance;

		protected override void OnConfigReady ()
		{
			base.OnConfigReady ();

			// With no current login quest the screen is left unconfigured: no item listeners are
			// added and the buttons keep their scene state.
			questVO = questService.CurrentLoginQuest ();

			if (questVO == null) {
				return;
			}

			SetQuestStatus ();

			foreach (DailyLoginRewardItemRevealView item in view.rewardItems) {
				// Clears reward objects left under each item from an earlier showing. The click
				// listener is added straight to the signal, which is why OnDisable removes it by
				// hand.
				GameObjectUtil.DestroyAllChildren(item.revealedItemParent.transform);
				item.inputDetectable.inputClickSignal.AddListener (OnItemClicked);
	
				// Init revealed items
				item.Init();
			}
			
			// The price label shows the amount for the currency type the price resolves to. If
			// that type is INVALID the price display is left as it was, but the button is still
			// shown.
			if(questVO.price != null){
				
				CurrencyType currency = CurrencyType.GetTypeByPrice(questVO.price);
				if(currency != CurrencyType.INVALID){
					view.getAll3PriceTexture.mainTexture = currency.LoadCurrencyTexture();
					view.getAll3PriceLabel.SetLabel(questVO.price[(string)currency].ToString());
					view.getAll3PriceLabel.label.color = currency.textColor;
				}
				
				TurboButtonStates buttonState = view.getAll3InputDetectable.GetComponent<TurboButtonStates> ();
				BoxCollider buttonCollider = view.getAll3InputDetectable.GetComponent<BoxCollider> ();
				view.getAll3InputDetectable.gameObject.SetActive(true);
				
				buttonState.SetState(TurboButtonStates.ButtonState.Normal);
				buttonCollider.enabled = true;
			}else{
				view.getAll3InputDetectable.gameObject.SetActive(false);
			}
			
			view.dismissInputDetectable.gameObject.SetActive (false);
			view.tapToRevealLabel.SetActive (true);
		}


		/// <summary>
		/// A ready quest shows the redeemable state. Otherwise a timer counts down time_lock minus
		/// server time and switches the view to redeemable when it expires. On resume and focus
		/// AddTimer replaces the previous timer.
		/// </summary>
		void SetQuestStatus (){
			if (questVO.state == QuestConstants.QUEST_STATE_READY) {
				view.SetRedeemableState (true);
			} else {
				view.SetRedeemableState (false);
				view.AddTimer (questVO.time_lock - serverTimeService.GetServerTimeSinceEpoch (), view.SetRedeemableReady);
			}
		}

		void OnApplicationPause (bool paused)
		{
			if (!paused) {
				SetQuestStatus ();
			}
		}

		void OnApplicationFocus (bool hasFocus)
		{
			if (hasFocus) {
				SetQuestStatus ();
			}
		}

		protected override void RegisterListeners ()
		{
			base.RegisterListeners ();
			RegisterListener<InputDetectable>(view.getAll3InputDetectable.inputClickSignal, OnGetAll3);
			RegisterListener<InputDetectable>(view.dismissInputDetectable.inputClickSignal, OnDismiss);
		}

		/// <summary>
		/// Rebuilds rewards from scratch using only the first record of each inner list, so its
		/// count equals rewardRecords.Count and each inner list must hold at least one record. New
		/// objects sit under view.rewardStorage until a reveal reparents them, and all items are
		/// reset to closed.
		/// </summary>
		public void PopulateWithRewards(List<List<ProductRecordVO>> rewardRecords){
            rewards = new List<GameObject> ();

			foreach (List<ProductRecordVO> rewardList in rewardRecords) {
				ProductRecordVO reward = rewardList [0];

				// AddProduct returns null for unknown or non-currency products, and the reveal
				// sequences skip those entries.
				rewards.Add (AddProduct (reward.id, reward.quantity, view.rewardStorage));
			}

			// Init closed questionmarks
			foreach (DailyLoginRewardItemRevealView item in view.rewardItems) {
				item.Init();
			}

		}

		public GameObject AddRewardItem(ItemVO item, GameObject parent){
			return AddProduct (item.template_id, item.quantity, parent);
		}

		/// <summary>
		/// Returns null when productId is missing from the catalog (logged) or when its tags map to
		/// no currency type. Otherwise it returns a child of parent made from currencyPrefab,
		/// showing the currency texture, colour and quantity.
		/// </summary>
		private GameObject AddProduct(string productId, long quantity, GameObject parent){

			Dictionary<string, ProductVO> catalog = productCatalogData.GetData().keyedItems;
			if(!catalog.ContainsKey(productId)){
				Logger.Error(string.Format("Could not find product with id '{0}'",productId));
				return null;
			}

			ProductVO productVO = catalog[productId];
			CurrencyType currencyType = CurrencyType.GetTypeByTagIds(productVO.tag_ids);

			if(currencyType != CurrencyType.INVALID){
				GameObject newReward = parent.AddChild (view.currencyPrefab);
				GachaRewardView rewardView = newReward.GetComponent<GachaRewardView> ();
				rewardView.rewardTexture.mainTexture = currencyType.LoadCurrencyTexture();
				rewardView.rewardLabel.GetComponent<LocalizedLabel>().SetLabel(quantity.ToString());
				rewardView.rewardLabel.color = currencyType.textColor;
				rewardView.currencyType = currencyType;
				return newReward;
			}

			return null;
		}

		/// <summary>
		/// Detectable of the tapped item, kept for the reveal that starts when redemption succeeds.
		/// </summary>
		InputDetectable itemClicked;
		private void OnItemClicked(InputDetectable input){
			questService.RedeemQuest(questVO.item_id, OnItemQuestRedeemed);
			itemClicked = input;
			view.getAll3InputDetectable.gameObject.SetActive (false);
		}

		/// <summary>
		/// On failure only an error is logged: the items stay closed and Get-all-3 stays hidden.
		/// </summary>
		private void OnItemQuestRedeemed(List<ItemVO> updatedBalance, QuestVO redeemedQuest, bool success){
			if(success){
				PopulateWithRewards(redeemedQuest.reward_records);
				StartCoroutine(ItemRevealSequence(itemClicked));
				this.updateBalance = updatedBalance;
				UpdateBalances();
			}else{
				Logger.Error("Error during Daily Login redemption!");
			}
		}

		/// <summary>
		/// The tapped item gets rewards[0], and the other items get rewards[1], rewards[2] and so
		/// on in rewardItems order. With three items and the middle one tapped, the first gets
		/// rewards[1], the middle rewards[0] and the last rewards[2]. rewards needs at least as
		/// many entries as rewardItems, and input must belong to one of the items.
		/// </summary>
		IEnumerator ItemRevealSequence(InputDetectable input){
			view.tapToRevealLabel.SetActive (false);

			DailyLoginRewardItemRevealView rewardItem = null;
			int otherRewardIndex = 1;
			// Parent all rewards to their containers
			foreach(DailyLoginRewardItemRevealView item in view.rewardItems){
				if (item.inputDetectable == input) {
					rewardItem = item;
					if (rewards [0] != null) {
						rewards [0].transform.parent = item.revealedItemParent.transform;
						rewards [0].transform.localPosition = Vector3.zero;
						rewards [0].transform.localScale = Vector3.one;
					}

					item.revealedItemParent.SetActive (false);
				}else{
					if (rewards [otherRewardIndex] != null) {
						rewards [otherRewardIndex].transform.parent = item.revealedItemParent.transform;
						rewards [otherRewardIndex].transform.localPosition = Vector3.zero;
						rewards [otherRewardIndex].transform.localScale = Vector3.one;
					}
					
					item.revealedItemParent.SetActive (false);

					otherRewardIndex++;
				}
			}

			// The chosen item opens, reveals at full alpha a second later, and after another
			// second the others reveal at half alpha with their trails turned off.
			rewardItem.SetAsChosen ();

			yield return new WaitForSeconds (1);

			rewardItem.RevealItem (true);

			yield return new WaitForSeconds (1);

			// Reveal other rewards and disable their trails
			foreach(DailyLoginRewardItemRevealView item in view.rewardItems){
				if (item.inputDetectable != input) {
					item.RevealItem ();
					GachaRewardView rewardView = item.GetComponentInChildren<GachaRewardView>();
					if (rewardView != null) {
						rewardView.shootsTrail = false;
					}
				}
			}

			SetButtonToDone ();
		}

		/// <summary>
		/// With enough currency, the purchase request goes out and FakePayment dispatches locally
		/// computed balances at once, before the purchase callback arrives.
		/// </summary>
		private void OnGetAll3(InputDetectable input){
			bool enoughCurrency = purchaseService.ValidatePayment (questVO.price);

			if (enoughCurrency) {
				questService.PurchaseQuest (questVO.item_id, OnQuestRedeemed);

				FakePayment(questVO.price);
				
				view.getAll3InputDetectable.gameObject.SetActive (false);
			} else {
				ShopMenuView shopView = navigationService.PushModalView<ShopMenuView> (ViewId.SHOP);
				shopView.GoToCurrency ();
			}
		}

		private ItemVO CreateCurrencyItem(string type, long total){
			ItemVO item = new ItemVO ();
			item.tag_ids = new List<string>();
			item.tag_ids.Add (type);
			item.quantity = total;
			return item;
		}

		/// <summary>
		/// Always builds exactly one hard and one soft item. A priced currency gets the model
		/// balance minus its price, and the other currency keeps the model balance. Example: hard
		/// 100, soft 500 and price {hard: 30} give hard 70 and soft 500. Other price keys are
		/// ignored.
		/// </summary>
		private void FakePayment(Dictionary<string,int> price){
			List<ItemVO> balance = new List<ItemVO> ();
			bool wasHardCurrency = false;
			bool wasSoftCurrency = false;

			foreach (string key in price.Keys){
				if(key == CurrencyType.CURRENCY_HARD){
					long currencyValue = userModel.hardBalance - price[key];
					balance.Add(CreateCurrencyItem(CurrencyType.CURRENCY_HARD, currencyValue));
					wasHardCurrency = true;
				}
				if(key == CurrencyType.CURRENCY_SOFT){
					long currencyValue = userModel.softBalance - price[key];
					balance.Add(CreateCurrencyItem(CurrencyType.CURRENCY_SOFT, currencyValue));
					wasSoftCurrency = true;
				}
			}

			if (!wasHardCurrency) {
				balance.Add(CreateCurrencyItem(CurrencyType.CURRENCY_HARD, userModel.hardBalance));
			}

			if (!wasSoftCurrency) {
				balance.Add(CreateCurrencyItem(CurrencyType.CURRENCY_SOFT, userModel.softBalance));
			}
			
			updateBalanceSignal.Dispatch (balance, false);
		}

		/// <summary>
		/// All items open together, and item i gets rewards[i] by position, so rewards needs at
		/// least as many entries as rewardItems. After one second every item reveals at full alpha.
		/// </summary>
		IEnumerator GetAll3Sequence(){
			view.tapToRevealLabel.SetActive (false);

			int rewardIndex = 0;
			// Parent all rewards to their containers
			foreach(DailyLoginRewardItemRevealView item in view.rewardItems){

				item.SetAsChosen ();
				if (rewards [rewardIndex] != null) {
					rewards [rewardIndex].transform.parent = item.revealedItemParent.transform;
					rewards [rewardIndex].transform.localPosition = Vector3.zero;
					rewards [rewardIndex].transform.localScale = Vector3.one;
				}
				item.revealedItemParent.SetActive (false);

				rewardIndex++;
			}
			
			yield return new WaitForSeconds (1);

			// Reveal rewards
			foreach(DailyLoginRewardItemRevealView item in view.rewardItems){
				item.RevealItem (true);
			}
		
			SetButtonToDone ();
		}

		private void OnQuestRedeemed(List<ItemVO> updatedBalance, QuestVO redeemedQuest, bool success){
			if(success){
				PopulateWithRewards(redeemedQuest.reward_records);
				StartCoroutine(GetAll3Sequence());
				this.updateBalance = updatedBalance;
				UpdateBalances();
			}else{
				Logger.Error("Error during Daily Login redemption!");
			}
		}

		private void SetButtonToDone(){
			view.getAll3InputDetectable.gameObject.SetActive (false);
			view.dismissInputDetectable.gameObject.SetActive (true);
		}

		private void UpdateBalances(){
			trailsService.SetUpdateBalance (updateBalance);
		}

		private void OnDismiss(InputDetectable input){
			goToHQMenuSignal.Dispatch();
		}

		/// <summary>
		/// Removes the item click listeners that OnConfigReady added directly to their signals.
		/// </summary>
		protected override void OnDisable ()
		{
			base.OnDisable ();
			
			foreach (DailyLoginRewardItemRevealView item in view.rewardItems) {
				item.inputDetectable.inputClickSignal.RemoveListener (OnItemClicked);
			}
		}
	}

}
