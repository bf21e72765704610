using UnityEngine;

/// <summary>
/// Scales an item by its distance from a midpoint along one axis, as in a carousel.
/// </summary>
public class ScaleBasedOnPosition : MonoBehaviour {
	public float midPoint;

	//we'll limit this to just two axes for now.
	public bool yBased;
	 	
	// if false, it's an X-based axis.



	//we're assuming that there should be the same amount of visible items on either side 
	//of mid, so we don't calculate max distance.

	public float scaleMult = 800f;
	public float maxDist = 1.35f;
	public float maxScale = 1.2f;
	public float minScale = 0.3f;

	void LateUpdate () {
		float relevantAxisValue = 0f;

		if (yBased)
		{
			relevantAxisValue = transform.position.y;
		}
		else
		{
			relevantAxisValue = transform.position.x;
		}

		Scale(relevantAxisValue);
	}

	void Scale (float relevantAxisValue)
	{
		// Items at or beyond maxDist get minScale with no scaleMult applied.
		float dist = Mathf.Abs(relevantAxisValue - midPoint);

		if (dist < maxDist)
		{


			// Quadratic falloff times scaleMult: at dist 0 this is 1.2 * 800 = 960; at half of
			// maxDist it is 0.975 * 800 = 780.
			float newScale = (maxScale - ((maxScale - minScale) * Mathf.Pow(dist/maxDist, 2))) * scaleMult;




			transform.localScale = new Vector3(newScale, newScale, newScale);
		}
        else
        {
            transform.localScale = new Vector3(minScale, minScale, minScale);
        }
	}
}
