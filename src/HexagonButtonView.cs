using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// A hexagon menu button: its input, a highlight that draws attention to it, and a disabled
	/// look in which it takes no taps.
	/// </summary>
	public class HexagonButtonView : MonoBehaviour
	{
		public InputDetectable inputDetectable;
		public GameObject highlight;

		[Range(0f, 1f)]
		public float disabledAlpha = 0.5f;

		private UIWidget _widget;

		public UIWidget widget
		{
			get
			{
				if (_widget == null)
				{
					_widget = GetComponent<UIWidget>();
				}
				return _widget;
			}
		}

		public void SetButtonEnabled(bool enabled)
		{
			if (inputDetectable != null)
			{
				Collider buttonCollider = inputDetectable.GetComponent<Collider>();
				if (buttonCollider != null)
				{
					buttonCollider.enabled = enabled;
				}
			}
			if (widget != null)
			{
				widget.alpha = enabled ? 1f : disabledAlpha;
			}
		}

		public void SetHighlightActive(bool active)
		{
			if (highlight != null)
			{
				highlight.SetActive(active);
			}
		}
	}
}
