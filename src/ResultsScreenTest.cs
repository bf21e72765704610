/*
 * Drives ResultsScreenView with fixed sample data on start: section values 0 to 400 in steps of
 * 100, the inspector's win flags, 50 XP, a PvP screen with no reward callback and a hard-currency
 * reward of 234.
 */
using System.Collections;
using UnityEngine;

namespace RalveZa
{
    public class ResultsScreenTest : MonoBehaviour
    {
        public ResultsScreenView view;
        public bool player1Won;
        public bool localPlayerWon;
        public ResultsScreeVictoryType victoryType;

        void Start()
        {
            view.HideAll();

            view.sectionValues = new int[5];
            for (int i = 0; i < 5; i++)
            {
                view.sectionValues[i] = i * 100;
            }

            view.player1Won = player1Won;
            view.viewingPlayerWon = localPlayerWon;

            view.SetXpReward(50);

            view.PopulateResultsScreenPvP(5, 10, 55, 99, victoryType, null);


            view.PopulateReward("hard", 234);
        }

        /// <summary>
        /// Simulates a tap after the given number of seconds, which skips the results animation.
        /// </summary>
        private IEnumerator WaitThenInterrupt(float duration)
        {
            yield return new WaitForSeconds(duration);
            view.OnTap();
        }

        void Update()
        {

        }
    }
}
