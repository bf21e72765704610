/*
 * Debug view. It holds the battle state machine passed to Init and, while that is set, draws the
 * current state's type name as a label in a 400 by 30 rectangle at (10, 100). OnDestroy clears the
 * reference.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
    public class BattleFlowView : View
    {
        private IStateMachine<BattleFlowBlackboard> battleFlowStateMachine;

        public void Init(IStateMachine<BattleFlowBlackboard> battleFlowStateMachine)
        {
            this.battleFlowStateMachine = battleFlowStateMachine;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            battleFlowStateMachine = null;
        }

        void OnGUI()
        {
            if (battleFlowStateMachine != null)
            {
                GUI.Label(new Rect(10, 100, 400, 30), battleFlowStateMachine.currentState.GetType().Name);
            }
        }
    }
}
