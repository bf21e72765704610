/*
 * Plays child camera shots in a loop. On enable, the first shot becomes current, and each
 * animation end from any child advances to the next shot, wrapping back to the first.
 */
using UnityEngine;
using RalveZa;

public class PlayMatchCameraShotsOneByOne : MonoBehaviour {
	AnimationDetectable[] ads;
	int current;
	CameraShotsManager manager;
	
	void OnEnable () {
		ads = GetComponentsInChildren<AnimationDetectable>(true);
		current = 0;
		foreach (var ad in ads)
		{
			ad.animationEndedSignal.AddListener(OnAnimEnded);
		}
		manager = GetComponent<CameraShotsManager>();
		// Needs at least one AnimationDetectable child, counting inactive ones.
		manager.SetCurrentShot(ads[0].GetComponent<CameraShot>());
	}

	void OnDisable()
	{
		foreach (var ad in ads)
		{
			ad.animationEndedSignal.RemoveListener(OnAnimEnded);
		}
	}

	void OnAnimEnded(AnimationDetectable ad)
	{
		current++;
		if (current >= ads.Length) current = 0;
		manager.SetCurrentShot(ads[current].GetComponent<CameraShot>());
	}
}
