// Stand-in for NGUI's rectangles and widgets (UIRect, UIWidget, UILabel, UIBasicSprite, UISprite, UITexture, UIDrawCall): they keep their values and work out their corners and anchors; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Something with a rectangle in the UI: a widget or a panel. Each side can be anchored to a target
/// at a relative point of the target's side (0 = left/bottom, 1 = right/top) plus an absolute offset.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
	/// <summary>When the anchors are worked out again.</summary>
	public enum AnchorUpdate
	{
		OnEnable,
		OnUpdate,
		OnStart,
	}

	/// <summary>One anchored side: the target, the relative point on its matching side and an offset in pixels.</summary>
	[Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
		public UIRect rect;

		public AnchorPoint()
		{
		}

		public AnchorPoint(float relative)
		{
			this.relative = relative;
		}

		public void Set(float relative, float absolute)
		{
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}

		public void Set(Transform target, float relative, float absolute)
		{
			this.target = target;
			rect = target != null ? target.GetComponent<UIRect>() : null;
			Set(relative, absolute);
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

	private Transform mTransform;

	public Transform cachedTransform
	{
		get
		{
			if (mTransform == null)
			{
				mTransform = transform;
			}
			return mTransform;
		}
	}

	public GameObject cachedGameObject
	{
		get
		{
			return gameObject;
		}
	}

	public abstract float alpha { get; set; }

	/// <summary>The corners (bottom-left, top-left, top-right, bottom-right) in the rectangle's own space.</summary>
	public abstract Vector3[] localCorners { get; }

	/// <summary>The corners (bottom-left, top-left, top-right, bottom-right) in world space.</summary>
	public virtual Vector3[] worldCorners
	{
		get
		{
			Vector3[] corners = localCorners;
			Transform t = cachedTransform;
			for (int i = 0; i < 4; ++i)
			{
				corners[i] = t.TransformPoint(corners[i]);
			}
			return corners;
		}
	}

	public bool isAnchored
	{
		get
		{
			return leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null;
		}
	}

	/// <summary>
	/// Anchors every side to the matching side of the target (a game object or a component's transform),
	/// keeping the current offsets from it; null takes the anchors off. One parameter of type Object, so
	/// that the game's SetAnchor(null) has a single meaning.
	/// </summary>
	public void SetAnchor(UnityEngine.Object target)
	{
		GameObject go = target as GameObject;
		Component comp = target as Component;
		Transform t = go != null ? go.transform : comp != null ? comp.transform : null;
		if (t == null)
		{
			leftAnchor.Set(null, 0f, 0f);
			rightAnchor.Set(null, 1f, 0f);
			bottomAnchor.Set(null, 0f, 0f);
			topAnchor.Set(null, 1f, 0f);
			return;
		}
		leftAnchor.Set(t, 0f, 0f);
		rightAnchor.Set(t, 1f, 0f);
		bottomAnchor.Set(t, 0f, 0f);
		topAnchor.Set(t, 1f, 0f);
		float[] mine = GetSides(cachedTransform.parent);
		float[] theirs = GetTargetSides(t, cachedTransform.parent);
		if (mine != null)
		{
			leftAnchor.absolute = Mathf.RoundToInt(mine[0] - theirs[0]);
			bottomAnchor.absolute = Mathf.RoundToInt(mine[1] - theirs[1]);
			rightAnchor.absolute = Mathf.RoundToInt(mine[2] - theirs[2]);
			topAnchor.absolute = Mathf.RoundToInt(mine[3] - theirs[3]);
		}
	}

	/// <summary>Anchors every side to the target's matching side with the given offsets, and applies them.</summary>
	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		Transform t = go != null ? go.transform : null;
		leftAnchor.Set(t, 0f, left);
		bottomAnchor.Set(t, 0f, bottom);
		rightAnchor.Set(t, 1f, right);
		topAnchor.Set(t, 1f, top);
		UpdateAnchors();
	}

	/// <summary>Moves and resizes the rectangle to its anchors now.</summary>
	public void UpdateAnchors()
	{
		if (isAnchored)
		{
			OnAnchor();
		}
	}

	/// <summary>Called when the parent changed: the anchors' rectangles are looked up again.</summary>
	public virtual void ParentHasChanged()
	{
		ResetAnchors();
	}

	/// <summary>Looks up the anchors' target rectangles again.</summary>
	public void ResetAnchors()
	{
		foreach (AnchorPoint point in new AnchorPoint[] { leftAnchor, rightAnchor, bottomAnchor, topAnchor })
		{
			point.rect = point.target != null ? point.target.GetComponent<UIRect>() : null;
		}
	}

	protected virtual void OnEnable()
	{
		if (updateAnchors == AnchorUpdate.OnEnable)
		{
			UpdateAnchors();
		}
	}

	protected virtual void Start()
	{
		if (updateAnchors == AnchorUpdate.OnStart || updateAnchors == AnchorUpdate.OnEnable)
		{
			UpdateAnchors();
		}
	}

	protected virtual void Update()
	{
		if (updateAnchors == AnchorUpdate.OnUpdate)
		{
			UpdateAnchors();
		}
	}

	/// <summary>Applies the sides (left, bottom, right, top) worked out from the anchors, in the parent's space.</summary>
	protected abstract void OnAnchor(float left, float bottom, float right, float top);

	/// <summary>
	/// Works out each anchored side from its target and hands all four to <see cref="OnAnchor(float, float, float, float)"/>;
	/// sides without a target stay where they are.
	/// </summary>
	protected void OnAnchor()
	{
		Transform parent = cachedTransform.parent;
		float[] mine = GetSides(parent);
		if (mine == null)
		{
			return;
		}
		float left = AnchoredSide(leftAnchor, parent, 0, 2, mine[0]);
		float bottom = AnchoredSide(bottomAnchor, parent, 1, 3, mine[1]);
		float right = AnchoredSide(rightAnchor, parent, 0, 2, mine[2]);
		float top = AnchoredSide(topAnchor, parent, 1, 3, mine[3]);
		OnAnchor(left, bottom, right, top);
	}

	private float AnchoredSide(AnchorPoint point, Transform space, int low, int high, float current)
	{
		if (point.target == null || point.target == cachedTransform)
		{
			return current;
		}
		float[] sides = GetTargetSides(point.target, space);
		return Mathf.Lerp(sides[low], sides[high], point.relative) + point.absolute;
	}

	/// <summary>This rectangle's sides (left, bottom, right, top) in the given space (world when null).</summary>
	private float[] GetSides(Transform relativeTo)
	{
		Vector3[] corners = worldCorners;
		if (corners == null)
		{
			return null;
		}
		if (relativeTo != null)
		{
			for (int i = 0; i < 4; ++i)
			{
				corners[i] = relativeTo.InverseTransformPoint(corners[i]);
			}
		}
		return new float[] { corners[0].x, corners[0].y, corners[2].x, corners[2].y };
	}

	/// <summary>A target's sides in the given space: its rectangle when it has one, else its position on all four.</summary>
	private static float[] GetTargetSides(Transform target, Transform relativeTo)
	{
		UIRect rect = target.GetComponent<UIRect>();
		float[] sides = rect != null ? rect.GetSides(relativeTo) : null;
		if (sides != null)
		{
			return sides;
		}
		Vector3 p = relativeTo != null ? relativeTo.InverseTransformPoint(target.position) : target.position;
		return new float[] { p.x, p.y, p.x, p.y };
	}
}

/// <summary>Stand-in for the draw call that would render a panel's widgets: only its render queue is kept.</summary>
public class UIDrawCall : MonoBehaviour
{
	public int renderQueue = 3000;
}

/// <summary>A rectangle of the given size around its pivot, with a colour and a depth.</summary>
public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	public enum AspectRatioSource
	{
		Free,
		BasedOnWidth,
		BasedOnHeight,
	}

	/// <summary>Called after the widget's geometry is filled; with nothing drawn here it is kept only.</summary>
	public delegate void OnPostFillCallback(UIWidget widget, int bufferOffset, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols);

	public OnPostFillCallback onPostFill;

	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;

	public float aspectRatio = 1f;

	public bool hideIfOffScreen;


	[SerializeField]
	protected Color mColor = Color.white;
	[SerializeField]
	protected Pivot mPivot = Pivot.Center;
	[SerializeField]
	protected int mWidth = 100;
	[SerializeField]
	protected int mHeight = 100;
	[SerializeField]
	protected int mDepth;

	/// <summary>Nothing draws headless, so a widget never has a draw call.</summary>
	public UIDrawCall drawCall
	{
		get
		{
			return null;
		}
	}

	public virtual Color color
	{
		get
		{
			return mColor;
		}
		set
		{
			mColor = value;
			MarkAsChanged();
		}
	}

	public override float alpha
	{
		get
		{
			return mColor.a;
		}
		set
		{
			Color c = mColor;
			c.a = value;
			color = c;
		}
	}

	public virtual int width
	{
		get
		{
			return mWidth;
		}
		set
		{
			SetSize(value, keepAspectRatio == AspectRatioSource.BasedOnWidth ? Mathf.RoundToInt(value / aspectRatio) : mHeight);
		}
	}

	public virtual int height
	{
		get
		{
			return mHeight;
		}
		set
		{
			SetSize(keepAspectRatio == AspectRatioSource.BasedOnHeight ? Mathf.RoundToInt(value * aspectRatio) : mWidth, value);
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

	/// <summary>The point the transform's position stands for. Changing it keeps the rectangle where it is.</summary>
	public Pivot pivot
	{
		get
		{
			return mPivot;
		}
		set
		{
			if (mPivot == value)
			{
				return;
			}
			Vector3 before = worldCorners[0];
			mPivot = value;
			Vector3 after = worldCorners[0];
			cachedTransform.position += before - after;
			MarkAsChanged();
		}
	}

	/// <summary>The pivot as a fraction of the size: (0, 0) bottom-left, (1, 1) top-right.</summary>
	protected Vector2 pivotOffset
	{
		get
		{
			return GetPivotOffset(mPivot);
		}
	}

	bool visibleByAlpha = true;
	bool visibleByPanel = true;

	/// <summary>Keeps whether the widget shows by its alpha and by its panel's clipping; true when that changed.</summary>
	public bool UpdateVisibility(bool visibleByAlpha, bool visibleByPanel)
	{
		bool changed = this.visibleByAlpha != visibleByAlpha || this.visibleByPanel != visibleByPanel;
		this.visibleByAlpha = visibleByAlpha;
		this.visibleByPanel = visibleByPanel;
		return changed;
	}

	public bool isVisible
	{
		get
		{
			return enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f;
		}
	}

	/// <summary>The alpha with the widgets and panels above multiplied in (a view fading its widget fades what it holds).</summary>
	private float finalAlpha
	{
		get
		{
			float a = alpha;
			for (Transform t = cachedTransform.parent; t != null; t = t.parent)
			{
				UIRect rect = t.GetComponent<UIRect>();
				if (rect != null)
				{
					a *= rect.alpha;
				}
			}
			return a;
		}
	}

	public override Vector3[] localCorners
	{
		get
		{
			Vector2 offset = pivotOffset;
			float x0 = -offset.x * mWidth;
			float y0 = -offset.y * mHeight;
			float x1 = x0 + mWidth;
			float y1 = y0 + mHeight;
			return new Vector3[]
			{
				new Vector3(x0, y0, 0f),
				new Vector3(x0, y1, 0f),
				new Vector3(x1, y1, 0f),
				new Vector3(x1, y0, 0f),
			};
		}
	}

	/// <summary>Nothing is drawn, so there is no geometry to rebuild.</summary>
	public void MarkAsChanged()
	{
	}

	public void SetDimensions(int w, int h)
	{
		SetSize(w, h);
	}

	public virtual void MakePixelPerfect()
	{
		Vector3 p = cachedTransform.localPosition;
		p.x = Mathf.Round(p.x);
		p.y = Mathf.Round(p.y);
		cachedTransform.localPosition = p;
	}

	protected void SetSize(int w, int h)
	{
		w = Mathf.Max(w, 2);
		h = Mathf.Max(h, 2);
		if (w != mWidth || h != mHeight)
		{
			mWidth = w;
			mHeight = h;
			MarkAsChanged();
		}
	}

	protected override void OnAnchor(float left, float bottom, float right, float top)
	{
		int w = Mathf.Max(Mathf.FloorToInt(right - left + 0.5f), 2);
		int h = Mathf.Max(Mathf.FloorToInt(top - bottom + 0.5f), 2);
		if (keepAspectRatio == AspectRatioSource.BasedOnWidth)
		{
			h = Mathf.RoundToInt(w / aspectRatio);
		}
		else if (keepAspectRatio == AspectRatioSource.BasedOnHeight)
		{
			w = Mathf.RoundToInt(h * aspectRatio);
		}
		Vector2 offset = pivotOffset;
		Vector3 p = cachedTransform.localPosition;
		p.x = Mathf.Lerp(left, right, offset.x);
		p.y = Mathf.Lerp(bottom, top, offset.y);
		cachedTransform.localPosition = p;
		SetSize(w, h);
	}

	internal static Vector2 GetPivotOffset(Pivot pv)
	{
		float x = pv == Pivot.TopLeft || pv == Pivot.Left || pv == Pivot.BottomLeft ? 0f
			: pv == Pivot.TopRight || pv == Pivot.Right || pv == Pivot.BottomRight ? 1f : 0.5f;
		float y = pv == Pivot.BottomLeft || pv == Pivot.Bottom || pv == Pivot.BottomRight ? 0f
			: pv == Pivot.TopLeft || pv == Pivot.Top || pv == Pivot.TopRight ? 1f : 0.5f;
		return new Vector2(x, y);
	}
}

/// <summary>
/// A text widget. No font is here, so the printed size is estimated: half the font size per character,
/// the font size per line.
/// </summary>
public class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	[SerializeField]
	private string mText = "";
	[SerializeField]
	private int mFontSize = 16;
	[SerializeField]
	private Font mTrueTypeFont;
	[SerializeField]
	private Overflow mOverflow = Overflow.ShrinkContent;

	public string text
	{
		get
		{
			return mText;
		}
		set
		{
			mText = value ?? "";
			FitToText();
			MarkAsChanged();
		}
	}

	public int fontSize
	{
		get
		{
			return mFontSize;
		}
		set
		{
			mFontSize = Mathf.Clamp(value, 0, 256);
			FitToText();
			MarkAsChanged();
		}
	}

	public Font trueTypeFont
	{
		get
		{
			return mTrueTypeFont;
		}
		set
		{
			mTrueTypeFont = value;
			MarkAsChanged();
		}
	}

	public Overflow overflowMethod
	{
		get
		{
			return mOverflow;
		}
		set
		{
			mOverflow = value;
			FitToText();
			MarkAsChanged();
		}
	}

	/// <summary>The estimated size of the text as printed, clamped to the label when it does not resize.</summary>
	public Vector2 printedSize
	{
		get
		{
			Vector2 size = MeasureText();
			if (mOverflow == Overflow.ShrinkContent || mOverflow == Overflow.ClampContent)
			{
				size.x = Mathf.Min(size.x, mWidth);
				size.y = Mathf.Min(size.y, mHeight);
			}
			else if (mOverflow == Overflow.ResizeHeight)
			{
				size.x = Mathf.Min(size.x, mWidth);
			}
			return size;
		}
	}

	private Vector2 MeasureText()
	{
		if (string.IsNullOrEmpty(mText))
		{
			return Vector2.zero;
		}
		string[] lines = mText.Split('\n');
		int longest = 0;
		foreach (string line in lines)
		{
			longest = Math.Max(longest, line.Length);
		}
		return new Vector2(longest * mFontSize * 0.5f, lines.Length * mFontSize);
	}

	private void FitToText()
	{
		Vector2 size = MeasureText();
		if (mOverflow == Overflow.ResizeFreely)
		{
			SetSize(Mathf.CeilToInt(size.x), Mathf.CeilToInt(size.y));
		}
		else if (mOverflow == Overflow.ResizeHeight)
		{
			int perLine = Mathf.Max(1, Mathf.FloorToInt(mWidth / Mathf.Max(1f, mFontSize * 0.5f)));
			int lines = 0;
			foreach (string line in mText.Split('\n'))
			{
				lines += Mathf.Max(1, Mathf.CeilToInt(line.Length / (float)perLine));
			}
			SetSize(mWidth, lines * mFontSize);
		}
	}
}

/// <summary>What sprites and textures share: flipping and filling.</summary>
public abstract class UIBasicSprite : UIWidget
{
	public enum Flip
	{
		Nothing,
		Horizontally,
		Vertically,
		Both,
	}

	[SerializeField]
	protected Flip mFlip = Flip.Nothing;
	[SerializeField]
	protected float mFillAmount = 1f;

	public Flip flip
	{
		get
		{
			return mFlip;
		}
		set
		{
			mFlip = value;
			MarkAsChanged();
		}
	}

	public float fillAmount
	{
		get
		{
			return mFillAmount;
		}
		set
		{
			mFillAmount = Mathf.Clamp01(value);
			MarkAsChanged();
		}
	}
}

/// <summary>A sprite of an atlas, by name.</summary>
public class UISprite : UIBasicSprite
{
	[SerializeField]
	private UIAtlas mAtlas;
	[SerializeField]
	private string mSpriteName;

	public UIAtlas atlas
	{
		get
		{
			return mAtlas;
		}
		set
		{
			mAtlas = value;
			MarkAsChanged();
		}
	}

	public string spriteName
	{
		get
		{
			return mSpriteName;
		}
		set
		{
			mSpriteName = value;
			MarkAsChanged();
		}
	}

	/// <summary>The atlas's entry for the sprite name, or null without one.</summary>
	public UISpriteData GetAtlasSprite()
	{
		return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
	}

	/// <summary>Sizes the widget to its sprite when the atlas has it.</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sprite = GetAtlasSprite();
		if (sprite != null)
		{
			SetSize(sprite.width, sprite.height);
		}
	}
}

/// <summary>A texture drawn on a rectangle, with the part of it shown given by uvRect.</summary>
public class UITexture : UIBasicSprite
{
	[SerializeField]
	private Texture mTexture;
	[SerializeField]
	private Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public Texture mainTexture
	{
		get
		{
			return mTexture;
		}
		set
		{
			mTexture = value;
			MarkAsChanged();
		}
	}

	public Rect uvRect
	{
		get
		{
			return mRect;
		}
		set
		{
			mRect = value;
			MarkAsChanged();
		}
	}

	/// <summary>Places the rectangle at (x, y) (its bottom-left corner, parent space) with the given size.</summary>
	public void SetRect(float x, float y, float width, float height)
	{
		int w = Mathf.FloorToInt(width + 0.5f);
		int h = Mathf.FloorToInt(height + 0.5f);
		SetSize(w, h);
		Vector2 offset = pivotOffset;
		Vector3 p = cachedTransform.localPosition;
		p.x = Mathf.Floor(x + offset.x * mWidth + 0.5f);
		p.y = Mathf.Floor(y + offset.y * mHeight + 0.5f);
		cachedTransform.localPosition = p;
	}

	/// <summary>Sizes the widget to the shown part of its texture.</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mTexture != null)
		{
			int w = Mathf.RoundToInt(mTexture.width * mRect.width);
			int h = Mathf.RoundToInt(mTexture.height * mRect.height);
			SetSize(w, h);
		}
	}
}
