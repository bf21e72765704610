/*
 * Records when the app last came back from a pause or regained focus, and passes every pause
 * change on through PauseSignal. lastUnpause feeds the time check in DidAppJustUnpause, while
 * hasPaused is a latch that callers clear with ResetPauseDetection and read with
 * HasPausedSinceLastReset.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using RalveZa;


public delegate void PauseAction(IPauseable pauseable);

public class PauseSignal : Signal<bool>
{

}

public class PauseDetectionService : MonoBehaviour, IPauseDetectionService
{
	[Inject]
	public PauseSignal pauseSignal { get; set; }
	
	private float lastUnpause = 0;
	private bool hasPaused;

	public bool DidAppJustUnpause(float timeThreshold) {
		// Example: threshold 2, unpause at 10.0, now 11.5 gives 1.5 and returns true; since
		// lastUnpause starts at 0, this is also true during the first threshold seconds of play.
		float timeSinceLastUnpause = Time.time - lastUnpause;

		if (timeSinceLastUnpause < timeThreshold) {
			Logger.Log("Pause detection: Time since last pause: " + timeSinceLastUnpause);
			return true;
		}

		return false;
	}

	private void OnApplicationPause(bool paused) {

		
		if(!paused) {		
			lastUnpause = Time.time;
			hasPaused = true;
		}

        pauseSignal.Dispatch(paused);
	}
	
	public void ResetPauseDetection(){
		hasPaused = false;
	}

	/// <summary>
	/// Regaining focus counts as an unpause too, so both the timestamp and the latch are updated.
	/// </summary>
	private void OnApplicationFocus(bool hasFocus) {

		//this gets called on Android when the focus is not due to pausing, e.g. camera launch.
		if (hasFocus) {
			lastUnpause = Time.time;
			hasPaused = true;
		}
	}

	public bool HasPausedSinceLastReset()
	{
		return hasPaused;
	}
}
