/*
 * Counts a millisecond duration down on a label, ticking once a second or once a minute, and calls
 * a callback once the time drops below zero. SetTimer stores the time, callback and tick rate,
 * shows the starting value at once, and restarts the TimerRun coroutine. TimerRun decrements the
 * shared time and formats each new value through CreateTimeString.
 */
using System;
using System.Collections;

using UnityEngine;


namespace RalveZa
{
    public class TimerView : MonoBehaviour
    {
        public UILabel timeLabel;

        OnTimerExpiration onTimerExpiration = null;
        /// <summary>
        /// Remaining time in milliseconds, written by SetTimer and decremented by TimerRun.
        /// </summary>
        long myTime;

        TimerFrequency timerFrequency;
        Coroutine timerCoroutine;

        /// <summary>
        /// timeIn is in milliseconds; each call stops any earlier timer coroutine and starts a new
        /// one.
        /// </summary>
        public void SetTimer(long timeIn, OnTimerExpiration onTimerExpiration, TimerFrequency timerFrequency = TimerFrequency.Seconds)
        {
            if(!enabled)
            {
                // this could happen when you set a timer on an object that is not active.
                // requested timers are not queued up
                return;
            }

            myTime = timeIn;
            this.onTimerExpiration = onTimerExpiration;
            this.timerFrequency = timerFrequency;

            ((UnityEngine.Component)timeLabel).GetComponent<LocalizedLabel>().SetLabel(CreateTimeString(timeIn), new object[0]);

            // Only one countdown runs at a time: the earlier coroutine is stopped before the new
            // one starts.
            if (timerCoroutine != null)
            {
                StopCoroutine(timerCoroutine);
            }
            timerCoroutine = StartCoroutine(TimerRun());
        }

        public IEnumerator TimerRun()
        {
            // The loop ends without calling the callback if the object is found inactive at the
            // start of a tick.
            while (this.gameObject.activeSelf)
            {
                if (timerFrequency == TimerFrequency.Seconds)
                {
                    yield return new WaitForSeconds(1.0f);
                    myTime -= (long)1000.0f;

                }

                else
                {
                    yield return new WaitForSeconds(60.0f);
                    myTime -= (long)60000.0f;
                }

                // Expiry needs a value below zero. So 3000 ms at Seconds shows 00:00:02, 00:00:01
                // and 00:00:00 on the first three ticks, and the callback fires on the fourth.
                if (myTime < (long)0)
                {
                    if (onTimerExpiration != null)
                    {
                        onTimerExpiration();
                    }
                    yield break;
                }

                ((UnityEngine.Component)timeLabel).GetComponent<LocalizedLabel>().SetLabel(CreateTimeString(myTime), new object[0]);
            }
            yield break;
        }

        private string CreateTimeString(long timeIn)
        {
            double time = (double)timeIn;
            // Each unit is truncated and subtracted before the next is taken. For example,
            // 3,725,000 ms gives 1 hour, then 2 minutes, then 5 seconds, shown as 01:02:05, or as
            // 01h:02m at minute frequency.
            int hours = (int)TimeSpan.FromMilliseconds(time).TotalHours;
            time -= (double)hours * 3600.0 * 1000.0;
            int minutes = (int)TimeSpan.FromMilliseconds(time).TotalMinutes;
            time -= (double)minutes * 60 * 1000;
            int seconds = (int)TimeSpan.FromMilliseconds(time).TotalSeconds;
            string timeString = (timerFrequency == TimerFrequency.Seconds)
                ? (((hours.ToString("00") + ":") + minutes.ToString("00")) + ":") + seconds.ToString("00")
                : (hours.ToString("00") + "h:") + minutes.ToString("00") + "m";
            return timeString;
        }
    }
}
