// Stand-in for NGUI's sprite atlases (UIAtlas, UISpriteData) and DownloadTexture: atlases hold their sprite entries; a download fetches its url with WWW into the UITexture.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>One sprite of an atlas: its name and its place and size in the atlas texture, in pixels.</summary>
[System.Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int x;
	public int y;
	public int width;
	public int height;
}

/// <summary>A set of named sprites cut out of one texture.</summary>
public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	/// <summary>The sprite of that name, or null.</summary>
	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		foreach (UISpriteData sprite in spriteList)
		{
			if (sprite != null && sprite.name == name)
			{
				return sprite;
			}
		}
		return null;
	}
}

/// <summary>Downloads the texture at url (with WWW) into the UITexture on its object; pixelPerfect then sizes the widget to it.</summary>
public class DownloadTexture : MonoBehaviour
{
	public string url;
	public bool pixelPerfect = true;

	protected virtual IEnumerator Start()
	{
		if (string.IsNullOrEmpty(url))
		{
			yield break;
		}
		WWW www = new WWW(url);
		yield return www;
		UITexture ut = GetComponent<UITexture>();
		if (ut != null && string.IsNullOrEmpty(www.error) && www.texture != null)
		{
			ut.mainTexture = www.texture;
			if (pixelPerfect)
			{
				ut.MakePixelPerfect();
			}
		}
		www.Dispose();
	}
}
