/*
 * A slide-out panel that shows a selected unit's stats and actions. Awake records the parent's
 * starting local position as closed and a point 946 units higher as open. Open and Close tween
 * between these positions with a BackInOut ease, and when click toggling is on they also swap the
 * open and closed edge graphics. Clicks are only heard while the component is enabled.
 * PopulateMoreInfo fills in the labels and rebuilds the actions grid from the unit's action
 * components.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class MoreInfoMatchHudView : View
	{
		public UILabel unitTypeLabel;
		public UILabel deployCostLabel;
		public UILabel pointsLabel;
		public UILabel energyLabel;
		public UILabel visionLabel;
		public UILabel armorLabel;

		public UIGrid actionsGrid;
		public GameObject actionPrefab;

		public InputDetectable openCloseInputDetectable;
		public Transform animationParent;
		public bool isOpen = false;
		public Vector3 onPosition;
		public Vector3 offPosition;

		public GameObject edgeOpen;
		public GameObject edgeClosed;

		public bool toggleOnClick = true;

		private GoTween onOffanim;

		[Inject]
		public IAttachmentFactory attachmentFactory{ get; set; }

		protected override void Awake()
		{
			base.Awake ();
			// This overwrites any positions set in the inspector.
			offPosition = animationParent.localPosition;
			onPosition = offPosition + new Vector3 (0, 946f, 0);
		}

		protected void OnEnable()
		{
			openCloseInputDetectable.inputClickSignal.AddListener (OnOpenCloseClicked);
		}

		protected void OnDisable()
		{
			openCloseInputDetectable.inputClickSignal.RemoveListener (OnOpenCloseClicked);
		}

		private void OnOpenCloseClicked(InputDetectable input)
		{
			// When toggleOnClick is false, clicks do nothing and Open and Close leave the edge
			// graphics alone. Callers can still open and close the panel directly.
			if (toggleOnClick) {
				OnToggleMoreInfo ();
			}
		}

		public void OnToggleMoreInfo()
		{
			if (isOpen) {
				CloseMoreInfo ();
			} else {
				OpenMoreInfo ();
			}
		}

		public void OpenMoreInfo()
		{
			onOffanim = animationParent.localPositionTo ( 0.45f, onPosition);
			onOffanim.easeType = GoEaseType.BackInOut;
			Go.addTween(onOffanim);
			
			if (toggleOnClick ) {
				edgeClosed.SetActive (false);
				edgeOpen.SetActive(true);
			}
			isOpen = true;
		}

		public void CloseMoreInfo(float duration = 0.45f)
		{
			onOffanim = animationParent.localPositionTo ( duration, offPosition);
			onOffanim.easeType = GoEaseType.BackInOut;
			Go.addTween(onOffanim);
			
			if (toggleOnClick) {
				edgeClosed.SetActive (true);
				edgeOpen.SetActive (false);
			}
			isOpen = false;
		}

		public void PopulateMoreInfo(UnitModel unit)
		{
			// For buildings the type label is not set, so it keeps whatever text it already had.
			if (!unit.isBuilding) {
				unitTypeLabel.GetComponent<LocalizedLabel>().SetLabel(unit.chassisType);
			}
			deployCostLabel.GetComponent<LocalizedLabel>().SetLabel(unit.deployCost.ToString());
			pointsLabel.GetComponent<LocalizedLabel>().SetLabel(unit.movePoints.ToString());
			armorLabel.GetComponent<LocalizedLabel>().SetLabel(unit.armor.ToString());

			// ACTIONS
			GameObjectUtil.DestroyAllChildren (actionsGrid.transform);
			foreach (ComponentModel componentModel in unit.componentedUnit.GetComponents())
			{
				if (componentModel is ActionComponentModel)
				{
					GameObject go = NGUITools.AddChild(actionsGrid.gameObject, actionPrefab);
					UnitActionCellView item = go.GetComponent<UnitActionCellView>();
					item.PopulateActionData(componentModel as ActionComponentModel);
				}

			}
			// Tells the UIGrid to lay out the new child cells on its next update.
			actionsGrid.repositionNow = true;
		}
	}
}
