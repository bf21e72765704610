/*
 * Plays the EndTurnView stages in order with fixed sample values, five seconds apart, without a
 * mediator or services.
 */
using UnityEngine;
using System.Collections;

namespace RalveZa {
    public class EndTurnTest : MonoBehaviour {

        public EndTurnView view;

        /// <summary>
        /// Picks which final battles option the test shows.
        /// </summary>
        public bool showOnlyStartNew = true;

        public void Start() {
            StartCoroutine(RunTest());
        }

        IEnumerator RunTest() {
            view.rewardAmount = 234;
            view.ShowXPRewards(35);
            yield return new WaitForSeconds(5);
            view.ShowTurnRewards();
            yield return new WaitForSeconds(5);
            view.OnTapToReveal();
            yield return new WaitForSeconds(5);
            view.ShowMoreBattles();

            if (showOnlyStartNew) {
                view.ShowStartNew();
            } else {
                view.ShowQuickMatchAndMatch();
            }
        }
    }
}
