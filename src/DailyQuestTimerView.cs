/*
 * Counts a millisecond duration down on a coroutine, one step per second. Each step pushes
 * progress from 0 toward 1 into the indicator. Once the remaining time drops below zero, it calls
 * the run-out delegate.
 */
using UnityEngine;
using System.Collections;

namespace RalveZa
{
    public class DailyQuestTimerView : MonoBehaviour
    {
        public TimerRunsOut timerRunsOutDelegate;
        public LoadingIndicatorView progressIndicator;

        private long startTime;

        public void SetTimer(long timeIn)
        {
            startTime = timeIn;

            //init the progress indicator
            progressIndicator.UpdateProgress(0);

            StopCoroutine("TimerRun");
            StartCoroutine("TimerRun");      
        }

        public IEnumerator TimerRun()
        {
            long currentTime = startTime;

            while(true)
            {
                yield return new WaitForSeconds(1);

                currentTime -= 1000;

                if(currentTime < 0)
                {
                    if(timerRunsOutDelegate != null)
                    {
                        timerRunsOutDelegate();
                    }
                    yield break;
                }

                // This is the fraction of time still remaining. For example, a startTime of 5000
                // leaves 3000 after two ticks, which gives 0.6 and a displayed progress of 0.4.
                float invProgress = (float)((double)currentTime/(double)startTime);
                progressIndicator.UpdateProgress(1 - invProgress);

            }
             
        }

    }
}
