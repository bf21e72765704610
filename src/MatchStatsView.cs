/*
 * Holds the stats screen's inspector-wired buttons, labels, portraits and table. On Awake it
 * anchors its panel to the main view's game object with zero offsets, then calls SetAnchor again
 * with a null transform.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class MatchStatsView : View
	{
		public InputDetectable RematchInputDetectable;
		public InputDetectable ExitInputDetectable;
		public InputDetectable BackInputDetectable;
		public UILabel player1Name;
		public UILabel player2Name;
		public UITexture player1Portrait;
		public UITexture player2Portrait;
		public MatchStatsTableView table;

		protected override void Awake()
		{
			base.GetComponent<UIPanel>().SetAnchor(UINavigationController.ViewByViewId(ViewId.MAINVIEW).view.gameObject, 0, 0, 0, 0);
			((UIRect)base.GetComponent<UIPanel>()).SetAnchor((Transform)null);
		}
	}
}
