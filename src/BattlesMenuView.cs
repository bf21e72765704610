/*
 * Scene references for BattlesMenuMediator: the two battle lists, the invasion panel, the
 * empty-list animation, and the scrim shown after quick battle.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;


namespace RalveZa
{
    public class BattlesMenuView : View
    {
        public BattleListView myTurnBattleListView;
		public BattleListView theirTurnBattleListView;
        public InvasionView invasionView;
        public GameObject emptyListAnimation;
        public GameObject scrimPanel;
    }
}
