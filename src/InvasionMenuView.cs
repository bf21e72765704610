using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// The invasion menu (ViewId.INVASION): the list of practice and skirmish matches, a notice
	/// when there is none, and a close button.
	/// </summary>
	public class InvasionMenuView : View
	{
		public InvasionListView invasionListView;
		public GameObject emptyListNotice;
		public InputDetectable closeButton;

		public void SetEmpty(bool isEmpty)
		{
			emptyListNotice.SetActive(isEmpty);
		}
	}
}
