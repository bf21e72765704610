/*
 * Keeps a unit's screen-space indicator and its on-tile health and status widgets in step with the
 * unit. Init spawns the on-tile prefab under the scene's indicator parent and gives the unit model
 * to its health bar; healthBar and statusEffectLabel read through that instance, so they only work
 * after Init. Each LateUpdate projects the unit through the match camera onto the HUD camera to
 * place indicatorGO, shrinking it with depth, and moves the on-tile widgets onto the unit.
 * OnDestroy destroys both objects.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa {

public class UnitIndicator : View {
	[Inject]
	public IMatchCameraService matchCameraService { get; set; }
	/// <summary>
	/// Not injected; it must be assigned from outside before UpdateVipIndicator is called.
	/// </summary>
	public UnitIndicatorContainerView indicatorContainer { get; set; }
	public GameObject indicatorGO;
	public Vector3 indicatorOffset = new Vector3(-0.2f,0);
	public UnitModel associatedUnit { get; private set; }
	public UnitIndicatorsOnTileView indicatorsOnTile { get; private set; }
	public UnitHealthBarView healthBar { get { return indicatorsOnTile.healthBar; } }
	public UnitStatusEffectLabelView statusEffectLabel { get { return indicatorsOnTile.statusEffectLabel; } }

	public void Init(UnitModel unitModel) {
		associatedUnit = unitModel;
		GameObject newIndicator = Instantiate(Resources.Load<GameObject>("Prefabs/UI/UnitIndicatorsOnTile")) as GameObject;
		newIndicator.transform.parent = MatchSceneRoot.instance.unitIndicatorsParent;
		// Parks the new instance far from view until LateUpdate moves it onto the unit.
		newIndicator.transform.localPosition = new Vector3(-10000, -10000, 0);
		newIndicator.transform.localRotation = Quaternion.identity;
		newIndicator.transform.localScale = Vector3.one;

		// Combines the unit's name and id, e.g. indicator_Tank_7.
		newIndicator.name = string.Format("indicator_{0}_{1}", unitModel.name, unitModel.id);
		indicatorsOnTile = newIndicator.GetComponent<UnitIndicatorsOnTileView>();
		healthBar.Init(unitModel);
	}

	public void SetUnitIndicatorVisible(bool visible) {
		// Without the screen indicator, the on-tile widgets are left as they are.
		if (indicatorGO == null) { return; }
		indicatorGO.SetActive(visible);
		indicatorsOnTile.SetVisible(visible);
	}

	public void UpdateAllIndicators(int unitHp) {
		UpdateHealthIndicator(unitHp, associatedUnit.hpMax);
	}

	public void DisplayDamagePreview(int newHp, int totalDamage) {
		healthBar.UpdateHealthBarWithDamage(newHp, totalDamage);
	}

	public void UpdateVipIndicator(bool isActive, bool isCurrentPlayer) {
		indicatorContainer.vipIcon.SetActive(isActive && isCurrentPlayer);
		indicatorContainer.vipIconEnemy.SetActive(isActive && !isCurrentPlayer);
	}

	public void UpdateHealthIndicator(int updatedHP, int maxHp) {
		healthBar.UpdateHealthBar(updatedHP);
	}

	public void RefreshOccupancyIndicator() {
		if (associatedUnit == null || indicatorContainer == null) { return; }

		// The occupancy icon shows while at least one unit is loaded inside this one.
		bool isOccupied = associatedUnit.loadedUnits.Count > 0;
		indicatorContainer.unitOccupancyIcon.gameObject.SetActive(isOccupied);
	}

	void LateUpdate() {
		Camera matchCamera = matchCameraService.matchCamera;
		// No camera, or a disabled one, means nothing is repositioned this frame.
		if (matchCamera == null || !matchCamera.enabled) {
			return;
		}
		
		if (indicatorGO == null) { return; }
		
		Vector3 point = matchCamera.transform.InverseTransformPoint(transform.position);
		float z = point.z;
		// Camera-space depth shrinks the indicator: z 100 gives 0.2 and scale 0.8; z 250 and
		// beyond clamp to 0.5, and points behind the camera keep scale 1.
		float dynamicScale = Mathf.Clamp(z / 500.0f, 0.0f, 0.5f);
		float scale = 1 - dynamicScale;
		indicatorGO.transform.localScale = new Vector3(scale, scale);
		
		Vector3 worldOffset = indicatorOffset;
		Vector2 indicatorScreenPosition = matchCamera.
			WorldToScreenPoint(gameObject.transform.position + worldOffset);
		
		// Rounds to whole screen pixels before converting into the HUD camera's world space.
		indicatorScreenPosition.x = Mathf.Round(indicatorScreenPosition.x);
		indicatorScreenPosition.y = Mathf.Round(indicatorScreenPosition.y);
		
		indicatorScreenPosition = matchCameraService.hudCamera.
			ScreenToWorldPoint(indicatorScreenPosition);

		// Keeps the indicator's own z so only its screen placement changes.
		indicatorGO.transform.position = new Vector3(
			indicatorScreenPosition.x, indicatorScreenPosition.y, indicatorGO.transform.position.z);
		
		indicatorsOnTile.transform.position = gameObject.transform.position;
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		
		Destroy(indicatorGO);

		Destroy(indicatorsOnTile.gameObject);
    }
}

} // namespace RalveZa
