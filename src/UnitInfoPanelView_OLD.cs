/*
 * Displays a unit's name, health bar and health label, plus a 3D model parented under unitAvatar.
 * UpdateUnitInfo rebuilds the model only when the unit id or owner differs from the one shown. It
 * removes the old model and starts a coroutine that loads the prefab, instantiates it and scales
 * it up. Clear and Remove3DModel shrink the model and destroy it. Fading in or out plays
 * alphaTweener and copies its value onto both progress bars every frame for the tween's duration.
 * HideUnitInfo does the same instantly by zeroing durations.
 */
using System.Collections;
using System.Linq;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
	public class UnitInfoPanelView_OLD : View
	{
		public UIProgressBar unitHealthProgressBar;

		public UILabel unitHealthLabel;

		public UIProgressBar unitEnergyProgressBar;

		public UILabel unitEnergyLabel;

		public UILabel unitNameLabel;

		public Transform unitAvatar;

		public TweenAlpha alphaTweener;

		public TweenHeight terrainInfoPanelCornerHeightTween;

		public TweenPosition terrainInfoPanelCornerPositionTween;

		private UnitModel unitModel;

		private GameObject unit3DModel;

		private string current3DModelId;

		private string current3DModelOwner;

		public bool isOpen;

		[Inject]
		public IUnitDataProvider unitData { get; set; }

		[Inject]
		public IUnitPrefabService unitPrefabService { get; set; }

		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		[Inject]
		public IPlayerColorService playerColorService { get; set; }

		public void UpdateUnitHealth(int uid, int newHealth)
		{
			// Updates for other units, or when no unit has been shown, are ignored. For example,
			// 45 of 60 gives 0.75 and the label "45/60".
			if (!(unitModel == null) && uid == unitModel.uid)
			{
				unitHealthProgressBar.value = (float)newHealth / (float)unitModel.hpMax;
				unitHealthLabel.GetComponent<LocalizedLabel>().SetLabel(string.Concat(newHealth, "/", unitModel.hpMax));
			}
		}

		public void UpdateUnitInfo(UnitModel unitModelInput)
		{
			unitModel = unitModelInput;
			// A null name displays as empty text.
			unitNameLabel.text = (unitModel.name ?? string.Empty).ToUpper();
			unitHealthProgressBar.value = (float)unitModel.hp / (float)unitModel.hpMax;
			unitHealthLabel.GetComponent<LocalizedLabel>().SetLabel(string.Concat(unitModel.hp, "/", unitModel.hpMax));
			// Unnamed units stop here: text and health are updated, but the current model is left
			// in place.
			if (string.IsNullOrEmpty(unitModel.name))
			{
				return;
			}
			// Rebuilds when the id changed, or when the owner is known and its id differs. A null
			// owner with the same id keeps the current model.
			if (!(unitModel.id == current3DModelId) || (unitModel.owner != null && !(current3DModelOwner == unitModel.owner.id)))
			{
				unitAvatar.gameObject.SetActive(true);
				Remove3DModel(false);
				current3DModelId = unitModel.id;
				current3DModelOwner = ((unitModel.owner == null) ? string.Empty : unitModel.owner.id);
				// dravavik units use the "ceo" item data instead of their own id. Buildings get no
				// model.
				if (unitModel.isDravavik)
				{
					ComponentedUnitVO itemData = unitData.GetItemData("ceo");
					// Coroutines can't start on an inactive object, so loading is skipped then.
					// The id and owner are already recorded, so a later call for the same unit
					// won't load the model either.
					if (base.gameObject.activeInHierarchy)
					{
						StartCoroutine(InitVisualModelForUnit(itemData));
					}
				}
				else if (!unitModel.isBuilding)
				{
					ComponentedUnitVO itemData2 = unitData.GetItemData(unitModel.id);
					if (base.gameObject.activeInHierarchy)
					{
						StartCoroutine(InitVisualModelForUnit(itemData2));
					}
				}
			}
		}

		private IEnumerator InitVisualModelForUnit(ComponentedUnitVO unitVO)
		{
			float modelScale = 360f;
			// Uses the first entry of visual_ids. An empty collection makes First() throw.
			string visual_id = unitVO.visual_ids.First().Value;
			// Waits for the prefab to load before instantiating it under unitAvatar.
			yield return StartCoroutine(unitPrefabService.LoadUnitPrefabCoroutine(visual_id));
			GameObject unitGO = unitPrefabService.CreateUnitInstance(visual_id, unitAvatar);
			playerColorService.UpdatePlayerColor(unitGO);
			VellaZa.SetShadowsActive(unitGO, false);
			GameObjectUtil.SetLayerRecursive(unitGO, "core.ui");
			unitGO.transform.localScale = new Vector3(1f, 1f, 1f);
			unitGO.transform.localEulerAngles = new Vector3(0f, -140f, 0f);
			unitGO.transform.localPosition = new Vector3(0f, -80f, -300f);
			// tchopper_military is placed lower than the default -80 offset.
			if (unitVO.id == "tchopper_military")
			{
				unitGO.transform.localPosition = new Vector3(0f, -207f, -300f);
			}
			Animator component = unitGO.GetComponent<Animator>();
			// Disabling the Animator stops animation updates, so the model keeps its initial pose.
			component.enabled = false;
			// Grows from the scale of 1 set above to 360 over 0.1 s.
			unitGO.transform.scaleTo(0.1f, new Vector3(modelScale, modelScale, modelScale));
			unit3DModel = unitGO;
		}

		private void Remove3DModel(bool hideAvatar = true)
		{
			// Resetting the id and owner makes the next UpdateUnitInfo rebuild the model, even for
			// the same unit.
			current3DModelId = null;
			current3DModelOwner = null;
			if (!(unit3DModel == null))
			{
				// Shrinks the model back to scale 1 over 0.1 s, matching the 0.1 s destroy delay.
				GoTween goTween = unit3DModel.transform.scaleTo(0.1f, new Vector3(1f, 1f, 1f));
				Object.Destroy(unit3DModel, 0.1f);
				// UpdateUnitInfo passes false because it re-shows the avatar for the new model.
				if (hideAvatar)
				{
					goTween.setOnCompleteHandler(delegate
					{
						unitAvatar.gameObject.SetActive(false);
					});
				}
			}
		}

		public void Clear()
		{
			unitNameLabel.text = string.Empty;
			unitHealthProgressBar.value = 0f;
			unitEnergyProgressBar.value = 0f;
			Remove3DModel();
		}

		public void AnimateInUnitInfo()
		{
			AnimateIn();
		}

		private void AnimateIn()
		{
			// Play(true) runs the alpha tween forward. AnimateOut uses Play(false) to run it in
			// reverse.
			alphaTweener.Play(true);
			StartCoroutine(TweenUnitBarsAlpha());
		}

		public void AnimateOutUnitInfo()
		{
			AnimateOut();
		}

		private void AnimateOut()
		{
			// The bool cast of a Unity object is false when it is unassigned or destroyed.
			if ((bool)terrainInfoPanelCornerPositionTween)
			{
				terrainInfoPanelCornerPositionTween.gameObject.GetComponent<UISprite>().enabled = false;
			}
			alphaTweener.Play(false);
			StartCoroutine(TweenUnitBarsAlpha());
		}

		private IEnumerator TweenUnitBarsAlpha()
		{
			StartCoroutine(TweenProgressBarAlpha(unitHealthProgressBar, alphaTweener.duration));
			StartCoroutine(TweenProgressBarAlpha(unitEnergyProgressBar, alphaTweener.duration));
			yield return null;
		}

		private IEnumerator TweenProgressBarAlpha(UIProgressBar bar, float duration)
		{
			float accuTime = 0f;
			// Each frame copies the tweener's current value onto the bar until the duration has
			// elapsed. The final copy after the loop leaves the bar on the tween's end value.
			while (accuTime < duration)
			{
				accuTime += Time.deltaTime;
				bar.alpha = alphaTweener.value;
				yield return null;
			}
			bar.alpha = alphaTweener.value;
		}

		private IEnumerator TweenUISpriteAlpha(UIProgressBar bar, float duration)
		{
			float accuTime = 0f;
			while (accuTime < duration)
			{
				accuTime += Time.deltaTime;
				bar.alpha = alphaTweener.value;
				yield return null;
			}
			bar.alpha = alphaTweener.value;
		}

		public void HideUnitInfo()
		{
			// Skipped while the object is inactive, since coroutines can't start then.
			if (!(base.gameObject.activeInHierarchy == false))
			{
				// Durations are zeroed, the tweens are played backwards and the durations are then
				// restored, so the panel snaps hidden while later animations keep their normal
				// length. The bar coroutines read duration 0 before their first yield, so they
				// skip their loop and copy the value once.
				float duration = alphaTweener.duration;
				alphaTweener.duration = 0f;
				alphaTweener.Play(false);
				StartCoroutine(TweenUnitBarsAlpha());
				alphaTweener.duration = duration;
				if ((bool)terrainInfoPanelCornerHeightTween)
				{
					float duration2 = terrainInfoPanelCornerHeightTween.duration;
					terrainInfoPanelCornerHeightTween.duration = 0f;
					terrainInfoPanelCornerHeightTween.Play(false);
					terrainInfoPanelCornerHeightTween.duration = duration2;
					terrainInfoPanelCornerPositionTween.duration = 0f;
					terrainInfoPanelCornerPositionTween.Play(false);
					terrainInfoPanelCornerPositionTween.duration = duration2;
					terrainInfoPanelCornerPositionTween.gameObject.GetComponent<UISprite>().enabled = false;
				}
			}
		}
	}
}
