/*
 * Stateless extension helpers that convert between Unity colors and vectors, compute a weighted
 * luminance, apply a levels curve per channel, bake a gradient into a texture, and tint or copy
 * gradients. The only shared state is the fixed luminance weight vector.
 */
using UnityEngine;

public static class ColorExtensions
{
	private static readonly Vector3 luminanceWeights = new Vector3(0.22f, 0.707f, 0.071f);
	
	public static Color ToColor(this Vector3 vec)
	{
		return new Color(vec.x, vec.y, vec.z);
	}
	
	public static Color ToColor(this Vector4 vec)
	{
		return new Color(vec.x, vec.y, vec.z, vec.w);
	}
	
	public static Vector3 ToVector3(this Color c)
	{
		return new Vector3(c.r, c.g, c.b);
	}
	
	public static Vector4 ToVector4(this Color c)
	{
		return new Vector4(c.r, c.g, c.b, c.a);
	}
	
	public static float Luminance(this Color32 c)
	{
		// Color32 channels run from 0 to 255, so the result is on that scale: white gives 255 ×
		// (0.22 + 0.707 + 0.071) = 255 × 0.998 ≈ 254.5.
		return Vector3.Dot(new Vector3(c.r, c.g, c.b), luminanceWeights);
	}
	
	/// <summary>
	/// Color is a struct passed by value, so the levelled colour is returned and the caller's
	/// colour is not affected.
	/// </summary>
	public static Color ColorLevels(this Color c, float inBlack, float inGamma, float inWhite, float outBlack, float outWhite)
	{
		// Alpha is passed through untouched; only r, g and b go through the levels curve.
		c.r = ColorLevels(c.r, inBlack, inGamma, inWhite, outBlack, outWhite);
		c.g = ColorLevels(c.g, inBlack, inGamma, inWhite, outBlack, outWhite);
		c.b = ColorLevels(c.b, inBlack, inGamma, inWhite, outBlack, outWhite);
		return c;
	}
	
	public static float ColorLevels(float value, float inBlack, float inGamma, float inWhite, float outBlack, float outWhite)
	{
		// The value is normalised into the input range, raised to inGamma, then mapped to the
		// output range, with no clamping. For example, value 0.5 with inBlack 0, inGamma 2,
		// inWhite 1, outBlack 0 and outWhite 1 gives 0.25. If inWhite equals inBlack, this divides
		// by zero, and a value below inBlack gives a negative base that Pow turns into NaN for a
		// fractional gamma.
		return Mathf.Pow((value - inBlack) / (inWhite - inBlack), inGamma) * (outWhite - outBlack) + outBlack;
	}
	
	public static void FromGradient(this Texture2D t, Gradient gradient) 
	{ 
		Color[] tempColors = new Color[t.width]; 
		for (int i = 0; i < t.width; i++) { 
			// The gradient is sampled at i / width, so a 4-pixel-wide texture reads 0, 0.25, 0.5
			// and 0.75 and never the end point at 1. Every row then gets the same strip.
			tempColors[i] = gradient.Evaluate((float)i / t.width); 
		}

		for(int i=0;i<t.height;i++)
			t.SetPixels(0, i, t.width, 1, tempColors);
		
		t.Apply();
	} 
	
	public static void MultiplyColors(this Gradient g, Color color)
	{
		GradientColorKey[] colorKeys	= g.colorKeys;
		GradientAlphaKey[] alphaKeys	= g.alphaKeys;
		
		for (int i = 0; i < colorKeys.Length; i++) {
			colorKeys[i].color = colorKeys[i].color * color;
		}
		
		for (int i = 0; i < alphaKeys.Length; i++) {
			// Color keys are multiplied component-wise by the tint, while alpha keys are scaled by
			// the tint's alpha alone. SetKeys writes the edited arrays back.
			alphaKeys[i].alpha = alphaKeys[i].alpha * color.a;
		}

		g.SetKeys(colorKeys, alphaKeys);
	}
	
	public static Gradient Copy(this Gradient g)
	{
		Gradient copy = new Gradient();
		copy.SetKeys(g.colorKeys, g.alphaKeys);
		return copy;
	}
}
