/*
 * Button that opens a popup list of option cells and shows the chosen option's name, and for
 * description cells its description, on itself. The click listener is added on enable and removed
 * on disable. PopulateOptions builds the cells once through setupCellDelegate, which must be
 * assigned first.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class OptionButtonWithPopup : View
	{
		public UILabel attributeNameLabel;
		public UILabel titleLabel;
		public UILabel descriptionLabel;
		public InputDetectable buttonInputDetectable;
		public GameObject optionsGo;
		public UIGrid optionsGrid;
		public GameObject cellPrefab;

		public SetupCellDelegate setupCellDelegate;
		/// <summary>
		/// Set by the first PopulateOptions; later calls are ignored, even with other options.
		/// </summary>
		bool isPopulated = false;

		protected void OnEnable()
		{
			buttonInputDetectable.inputClickSignal.AddListener(OpenOptions);
		}

		protected void OnDisable()
		{
			buttonInputDetectable.inputClickSignal.RemoveListener(OpenOptions);
		}

		public void PopulateOptions (List<object> options)
		{
			if (isPopulated) {
				return;
			}
				
			foreach (var option in options) {
				var newChild = NGUITools.AddChild(optionsGrid.gameObject, cellPrefab);
				setupCellDelegate(option, newChild);
				// Every row takes the height of the last cell's widget.
				optionsGrid.cellHeight = newChild.GetComponent<UIWidget>().height;
				newChild.GetComponent<InputDetectable> ().inputClickSignal.AddListener (OnOptionSelected);
			}
			optionsGrid.repositionNow = true;
			isPopulated = true;

		}

		private void OpenOptions (InputDetectable input)
		{
			optionsGo.SetActive (true);
		}

		/// <summary>
		/// Closes the popup and shows the option's name as a localization key. The description
		/// label changes only for Description cells and otherwise keeps its previous text.
		/// </summary>
		private void OnOptionSelected (InputDetectable input)
		{
			optionsGo.SetActive (false);
			var optionView = input.GetComponent<OptionCellBasicView>();
			titleLabel.GetComponent<LocalizedLabel>().SetLabel(optionView.associatedSpec.name);
			if (optionView.associatedSpec.cellType == OptionCellType.Description) {
				descriptionLabel.GetComponent<LocalizedLabel>().SetLabel(optionView.associatedSpec.description);
			}
		}

	}
}
