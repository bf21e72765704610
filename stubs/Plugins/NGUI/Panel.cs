// Stand-in for NGUI's UIPanel and UIRoot: a panel keeps its alpha, depth and clip region and works out its corners; the root keeps its list.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A group of widgets seen through a region (centre and size, panel space): the base region moved by the
/// clip offset. The base region starts as a 1280 by 720 screen centred on the panel.
/// </summary>
public class UIPanel : UIRect
{
	[SerializeField]
	private float mAlpha = 1f;
	[SerializeField]
	private int mDepth;
	[SerializeField]
	private Vector4 mClipRange = new Vector4(0f, 0f, 1280f, 720f);
	[SerializeField]
	private Vector2 mClipOffset = Vector2.zero;

	public override float alpha
	{
		get
		{
			return mAlpha;
		}
		set
		{
			mAlpha = Mathf.Clamp01(value);
		}
	}

	public int depth
	{
		get
		{
			return mDepth;
		}
		set
		{
			mDepth = value;
		}
	}

	/// <summary>The clip region before the offset: centre (x, y) and size (z, w).</summary>
	public Vector4 baseClipRegion
	{
		get
		{
			return mClipRange;
		}
		set
		{
			mClipRange = value;
		}
	}

	/// <summary>The clip region with the clip offset added.</summary>
	public Vector4 finalClipRegion
	{
		get
		{
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
		}
	}

	/// <summary>How far the content has been scrolled; a scroll view moves the panel and offsets this by the opposite.</summary>
	public Vector2 clipOffset
	{
		get
		{
			return mClipOffset;
		}
		set
		{
			mClipOffset = value;
		}
	}

	public float width
	{
		get
		{
			return finalClipRegion.z;
		}
	}

	public float height
	{
		get
		{
			return finalClipRegion.w;
		}
	}

	public override Vector3[] localCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - 0.5f * cr.z;
			float y0 = cr.y - 0.5f * cr.w;
			float x1 = x0 + cr.z;
			float y1 = y0 + cr.w;
			return new Vector3[]
			{
				new Vector3(x0, y0, 0f),
				new Vector3(x0, y1, 0f),
				new Vector3(x1, y1, 0f),
				new Vector3(x1, y0, 0f),
			};
		}
	}

	/// <summary>
	/// How far content spanning min..max (panel space) must move to sit inside the clip region:
	/// content smaller than the region keeps its top-left, larger content may not leave a gap.
	/// </summary>
	public virtual Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 cr = finalClipRegion;
		float minX = cr.x - cr.z * 0.5f;
		float maxX = cr.x + cr.z * 0.5f;
		float minY = cr.y - cr.w * 0.5f;
		float maxY = cr.y + cr.w * 0.5f;
		return new Vector3(ConstrainAxis(min.x, max.x, minX, maxX, true), ConstrainAxis(min.y, max.y, minY, maxY, false), 0f);
	}

	private static float ConstrainAxis(float contentMin, float contentMax, float areaMin, float areaMax, bool keepLow)
	{
		float contentSize = contentMax - contentMin;
		float areaSize = areaMax - areaMin;
		if (contentSize <= areaSize)
		{
			return keepLow ? areaMin - contentMin : areaMax - contentMax;
		}
		if (contentMin > areaMin)
		{
			return areaMin - contentMin;
		}
		if (contentMax < areaMax)
		{
			return areaMax - contentMax;
		}
		return 0f;
	}

	/// <summary>An anchored panel clips to the anchored rectangle.</summary>
	protected override void OnAnchor(float left, float bottom, float right, float top)
	{
		Vector3 p = cachedTransform.localPosition;
		float cx = (left + right) * 0.5f - p.x - mClipOffset.x;
		float cy = (bottom + top) * 0.5f - p.y - mClipOffset.y;
		mClipRange = new Vector4(cx, cy, right - left, top - bottom);
	}
}

/// <summary>The top of a UI hierarchy. Every enabled root is listed, so that messages can be sent to all of them.</summary>
public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	protected virtual void OnEnable()
	{
		if (!list.Contains(this))
		{
			list.Add(this);
		}
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}

	/// <summary>Sends the message to every object under every root.</summary>
	public static void Broadcast(string funcName)
	{
		foreach (UIRoot root in list.ToArray())
		{
			if (root != null)
			{
				root.gameObject.BroadcastMessage(funcName, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
