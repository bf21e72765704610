using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Mediates the rewards window: the shared reward logic fills the grid, Ok closes the window
	/// and the garage button, when enabled, goes to the unit garage.
	/// </summary>
	public class MultipleRewardsMediator : MultipleRewardsBaseMediator
	{
		[Inject]
		public MultipleRewardsView view { get; set; }

		[Inject]
		public INavigationService navigationService { get; set; }

		[Inject]
		public IBundledTexturesLibrary bundledTextures { get; set; }

		[Inject]
		public SetMultipleRewardsGarageButtonEnabled setGarageButtonEnabledSignal { get; set; }

		protected override void RegisterListeners()
		{
			base.RegisterListeners();

			RegisterListener(view.okButton.inputClickSignal, OnOkClicked);
			RegisterListener(view.garageButton.inputClickSignal, OnGarageClicked);
			RegisterListener(setGarageButtonEnabledSignal, view.SetGarageButtonEnabled);
		}

		/// <summary>
		/// The garage button shows only when a caller asks for it after the window opens.
		/// </summary>
		protected override void OnConfigReady()
		{
			base.OnConfigReady();

			view.SetGarageButtonEnabled(false);
		}

		protected override void SetRewardName(string name)
		{
			view.SetRewardName(name);
		}

		protected override GameObject AddChildToGrid(InventoryCategoryBase category)
		{
			return view.AddChildToGrid(category);
		}

		protected override void AddReward(InventoryCategoryBase category, string name, string spritename, long xpAmount)
		{
			view.AddReward(category, name, spritename, xpAmount, bundledTextures);
		}

		protected override void UpdateGrid()
		{
			view.UpdateGrid();
		}

		protected override SpringPanel GetSpringPanel()
		{
			return view.GetSpringPanel();
		}

		private void OnOkClicked(InputDetectable input)
		{
			navigationService.PerformNavigationOperation<Component>(new UINavigationInfo(UINavigationOperationType.POP, ViewId.REWARDS, true, ViewId.INVALID));
		}

		private void OnGarageClicked(InputDetectable input)
		{
			navigationService.PopToMainAndPushView(ViewId.CEOGARAGE);
		}
	}
}
