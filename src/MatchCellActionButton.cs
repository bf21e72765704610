/*
 * Remembers a match and an action type for a cell's button and dispatches both on the accessory
 * button signal when the button receives an OnClick message.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class MatchCellActionButton : View {

        public LocalizedLabel actionLabel;
        public MatchCellActionType actionType;

        private MatchVO vo;


        [Inject]
        public AccessoryMatchCellButtonSignal accessoryMatchCellButtonSignal { get; set; }

        public void InitWithMatchVO(MatchVO vo) {
            this.vo = vo;
        }

        void OnClick() {
            accessoryMatchCellButtonSignal.Dispatch(vo, actionType);
        }

    }
}
