/*
 * Spins a reticule about Z every frame and, after each enable, grows it from zero to full size
 * over growtime seconds.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
	public GameObject reticule = null;

	private float cummutime;
	private const float ROTATE_SPEED = -0.25f;
	private bool growingReticle;
	private float growtime = 0.3f;

	// Use this for initialization
	void Start () {
	
	}
	
	public void OnEnable() {
		growingReticle = true;
		reticule.transform.localScale = new Vector3(0, 0, 0);
	}

	/// <summary>
	/// Resetting the timer lets the next enable regrow the reticule from zero.
	/// </summary>
	public void OnDisable() {
		cummutime = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(growingReticle) {
			GrowReticle();
		}
		RotateReticle ();
	}
	
	private void GrowReticle() {
		cummutime += Time.deltaTime;
		if(cummutime < growtime) {
			// Growth is linear; for example, 0.15 s into a 0.3 s grow gives scale 0.5.
			float scale = cummutime / growtime;
			reticule.transform.localScale = new Vector3(scale, scale, scale);
		}
		else {
			growingReticle = false;
			reticule.transform.localScale = new Vector3(1, 1, 1);
		}
	}

	private void RotateReticle() {
		// Turns a fixed quarter degree per frame, not scaled by frame time.
		reticule.transform.Rotate(new Vector3(0f, 0f, ROTATE_SPEED));
	}
}
