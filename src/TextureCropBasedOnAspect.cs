using UnityEngine;

/// <summary>
/// This will make sure texture's aspect ratio never exceeds given value(widestAspect)
/// It'll crop the texture regardless of given pivot for placement
/// </summary>
public class TextureCropBasedOnAspect : MonoBehaviour {
	public float widestAspect = 1.25f;

	void Start () {
		UITexture texture = GetComponent<UITexture>();
		float textureAspect = (float)texture.width / (float)texture.height;
		
		if (textureAspect < widestAspect)
		{
			// A texture narrower than widestAspect shows the full width; a wider one keeps a
			// horizontally centred band of the texture and crops the sides.
			float multiplier = textureAspect / widestAspect;
			// With aspect 1.0 and widestAspect 1.25 the multiplier is 0.8, so the UVs cover x 0.1
			// to 0.9 at full height.
			texture.uvRect = new Rect ((1.0f - multiplier)/2, 0 , multiplier, 1);
		}
		else
		{
			texture.uvRect = new Rect (0, 0, 1, 1);
		}
	}
}
