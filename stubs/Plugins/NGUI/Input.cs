// Stand-in for NGUI's input widgets (UIInput, UIToggle, UIProgressBar, UISlider, UIButtonColor, UIButton, UIDragDropItem): they keep their values and react to the OnClick/OnPress/OnDrag... messages sent to them.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A text field: its value shows on its label (the default text while empty), a change runs onChange and Submit
/// runs onSubmit. onValidate is only kept.
/// </summary>
public class UIInput : MonoBehaviour
{
	public delegate char OnValidate(string text, int charIndex, char addedChar);

	public UILabel label;
	public OnValidate onValidate;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField]
	private string mValue = "";
	[SerializeField]
	private string mDefaultText;
	private bool mSelected;

	public string value
	{
		get
		{
			return mValue;
		}
		set
		{
			string text = value ?? "";
			if (mValue != text)
			{
				mValue = text;
				UpdateLabel();
				ExecuteOnChange();
			}
		}
	}

	/// <summary>The text shown while the value is empty (the label's own text until set).</summary>
	public string defaultText
	{
		get
		{
			if (mDefaultText == null)
			{
				mDefaultText = label != null ? label.text : "";
			}
			return mDefaultText;
		}
		set
		{
			mDefaultText = value;
			UpdateLabel();
		}
	}

	public bool isSelected
	{
		get
		{
			return mSelected;
		}
		set
		{
			mSelected = value;
			UpdateLabel();
		}
	}

	/// <summary>Shows the value on the label, or the default text when the value is empty.</summary>
	public void UpdateLabel()
	{
		if (label == null)
		{
			return;
		}
		string shown = defaultText;
		label.text = string.IsNullOrEmpty(mValue) ? shown : mValue;
	}

	/// <summary>The field's text is entered (the keyboard's return): onSubmit runs.</summary>
	public void Submit()
	{
		EventDelegate.Execute(onSubmit);
	}

	private void ExecuteOnChange()
	{
		EventDelegate.Execute(onChange);
	}

	protected virtual void OnSelect(bool selected)
	{
		isSelected = selected;
	}
}

/// <summary>A check box. Toggles sharing a non-zero group act as radio buttons: turning one on turns the others off.</summary>
public class UIToggle : MonoBehaviour
{
	public static List<UIToggle> list = new List<UIToggle>();

	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField]
	private bool mIsActive;

	public bool value
	{
		get
		{
			return mIsActive;
		}
		set
		{
			Set(value);
		}
	}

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

	protected virtual void OnClick()
	{
		if (enabled)
		{
			value = !value;
		}
	}

	private void Set(bool state)
	{
		if (mIsActive == state)
		{
			return;
		}
		if (group != 0 && state)
		{
			foreach (UIToggle other in list.ToArray())
			{
				if (other != this && other.group == group)
				{
					other.Set(false);
				}
			}
		}
		mIsActive = state;
		EventDelegate.Execute(onChange);
	}
}

/// <summary>A bar showing a value from 0 to 1 (the foreground's fill); its alpha is its widgets' alpha.</summary>
public class UIProgressBar : MonoBehaviour
{
	public UIWidget foregroundWidget;
	public UIWidget backgroundWidget;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField]
	private float mValue = 1f;

	public float value
	{
		get
		{
			return mValue;
		}
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v)
			{
				return;
			}
			mValue = v;
			UIBasicSprite fill = foregroundWidget as UIBasicSprite;
			if (fill != null)
			{
				fill.fillAmount = v;
			}
			EventDelegate.Execute(onChange);
		}
	}

	public float alpha
	{
		get
		{
			if (foregroundWidget != null)
			{
				return foregroundWidget.alpha;
			}
			if (backgroundWidget != null)
			{
				return backgroundWidget.alpha;
			}
			return 1f;
		}
		set
		{
			if (foregroundWidget != null)
			{
				foregroundWidget.alpha = value;
			}
			if (backgroundWidget != null)
			{
				backgroundWidget.alpha = value;
			}
		}
	}
}

/// <summary>A progress bar the user can drag.</summary>
public class UISlider : UIProgressBar
{
}

/// <summary>Tweens the colour of its target between default, hover and pressed as the pointer hovers and presses.</summary>
public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = new Color(0.88f, 0.88f, 0.88f, 1f);
	public Color pressed = new Color(0.72f, 0.72f, 0.72f, 1f);
	public float duration = 0.2f;

	private Color mDefaultColor;
	private bool mInitDone;

	/// <summary>The target's colour when nothing happens to it (read from its widget the first time).</summary>
	public Color defaultColor
	{
		get
		{
			Init();
			return mDefaultColor;
		}
		set
		{
			Init();
			mDefaultColor = value;
		}
	}

	private void Init()
	{
		if (mInitDone)
		{
			return;
		}
		mInitDone = true;
		if (tweenTarget == null)
		{
			tweenTarget = gameObject;
		}
		UIWidget widget = tweenTarget.GetComponent<UIWidget>();
		mDefaultColor = widget != null ? widget.color : Color.white;
	}

	protected virtual void OnHover(bool isOver)
	{
		if (enabled)
		{
			Init();
			TweenColor.Begin(tweenTarget, duration, isOver ? hover : mDefaultColor);
		}
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (enabled)
		{
			Init();
			TweenColor.Begin(tweenTarget, duration, isPressed ? pressed : mDefaultColor);
		}
	}
}

/// <summary>A button: a click runs onClick; normalSprite is the sprite name of the target's sprite.</summary>
public class UIButton : UIButtonColor
{
	/// <summary>The button whose onClick is running.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	public string normalSprite
	{
		get
		{
			UISprite sprite = targetSprite;
			return sprite != null ? sprite.spriteName : null;
		}
		set
		{
			UISprite sprite = targetSprite;
			if (sprite != null)
			{
				sprite.spriteName = value;
			}
		}
	}

	private UISprite targetSprite
	{
		get
		{
			GameObject target = tweenTarget != null ? tweenTarget : gameObject;
			return target.GetComponent<UISprite>();
		}
	}

	protected virtual void OnClick()
	{
		if (current == null && enabled)
		{
			current = this;
			EventDelegate.Execute(onClick);
			current = null;
		}
	}
}

/// <summary>Something that can be dragged: a drag start, moves and the release go to the virtual OnDragDrop* methods.</summary>
public class UIDragDropItem : MonoBehaviour
{
	protected bool mDragging;

	protected virtual void Update()
	{
	}

	protected virtual void OnDragStart()
	{
		if (enabled && !mDragging)
		{
			mDragging = true;
			OnDragDropStart();
		}
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		if (mDragging && enabled)
		{
			OnDragDropMove(delta);
		}
	}

	protected virtual void OnDragEnd()
	{
		if (mDragging)
		{
			mDragging = false;
			OnDragDropRelease(UICamera.hoveredObject);
		}
	}

	protected virtual void OnDragDropStart()
	{
	}

	/// <summary>Moves the item with the drag.</summary>
	protected virtual void OnDragDropMove(Vector2 delta)
	{
		transform.localPosition += (Vector3)delta;
	}

	protected virtual void OnDragDropRelease(GameObject surface)
	{
	}
}
