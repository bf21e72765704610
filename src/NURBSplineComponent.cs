/*
 * Keeps a UniformPolyCurve resampled from its spline with this object's local-to-world matrix,
 * built in Awake and on each Resample. Resample skips a spline with fewer points than its order,
 * leaving any earlier curve; length returns 1 while no curve exists.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NURBSplineComponent : MonoBehaviour {
	[HideInInspector]
	public NURBSpline spline = new NURBSpline();
	[Range(0.05f, 2f)]
	public float segmentLength = 0.1f;
	[Range(2, 64)]
	[Tooltip("Higher samples improves the accuracy of the curvature.")]
	public int numSamples = 16;

	public UniformPolyCurve uniformPolyCurve { get; private set; }

	public float length {
		get {
			if(uniformPolyCurve == null) {
				Resample();
			}
			return (uniformPolyCurve == null) ? 1f : uniformPolyCurve.length;
		}
	}

	private void Awake() {
		Resample();
	}

	public void Resample() {
		if(!spline.isValid) {
			return;
		}
		uniformPolyCurve = new UniformPolyCurve(spline, numSamples, segmentLength, transform.localToWorldMatrix);
	}
}
