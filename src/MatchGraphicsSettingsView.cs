/*
 * Holds the inspector references for the match graphics settings panel. It has click detectables
 * for four options and two dismiss controls, plus the four checkboxes that the mediator fills from
 * saved preferences.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
namespace RalveZa
{
	public class MatchGraphicsSettingsView : View 
	{
		public InputDetectable fastAnimationsInputDetectable;
		public InputDetectable simpleGraphicsInputDetectable;
		public InputDetectable batterySaveInputDetectable;
		public InputDetectable lowResInputDetectable;
		public UIToggle fastAnimCheckbox;
		public UIToggle simpleGraphicsCheckbox;
		public UIToggle batterySaveCheckbox;
		public UIToggle lowResCheckbox;
		public InputDetectable dismissButtonInputDetectable;
		public InputDetectable dismissInputDetectable;
	}
}
