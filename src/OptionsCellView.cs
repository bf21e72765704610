/*
 * Cell views for option rows: the base holds the label, click detector, selection marker and the
 * row's spec, and two subclasses add a description label or a text input.
 */
using UnityEngine;
using strange.extensions.mediation.impl;


namespace RalveZa
{
	public class OptionCellBasicView : View
	{
		public UILabel optionsLabel;
		public InputDetectable inputDetectable;
		public GameObject selectedMarker;

		public MatchOptionSpecification associatedSpec;

		/// <summary>
		/// Selection only toggles the marker's GameObject.
		/// </summary>
		public void SetSelected(bool selected)
		{
			selectedMarker.SetActive (selected);
		}

	}

	public class OptionCellDescriptionView : OptionCellBasicView
	{
		public UILabel descriptionLabel;
	}

	public class OptionCellTextInputView : OptionCellBasicView
	{
		public UIInput inputField;
	}
}
