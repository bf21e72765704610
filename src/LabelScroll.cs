/*
 * Scrolls a label's text sideways when the text is wider than its widget. Start briefly switches
 * the label to ResizeFreely to measure the full text width. If the text is wider than the widget,
 * it hooks PostFill, which scales the vertices up and shifts them by xOffset. A coroutine loops
 * forever: it holds at startOffset, asks Update to lerp the offset to endOffset, waits, and then
 * repeats.
 */
using UnityEngine;
using System.Collections;

public class LabelScroll : MonoBehaviour
{
    UIWidget widget;
    /// <summary>
    /// Horizontal shift read by PostFill; the coroutine and Update write it.
    /// </summary>
    float xOffset;
    bool isMoving = false;
	float scale = 1.0f;

	/// <summary>
	/// Mirrored offsets of plus and minus half the overflow width, set only when the text was
	/// measured.
	/// </summary>
	float startOffset, endOffset;

    public float offsetScale = 1.0f;

    public float timeScale = 1.0f;
    public float startWait = 5.0f;
    public float endWait = 2.0f;

    // Animation
    float fromX, fromTime;
    float toX, toTime;

	void Start()
	{
		// cache widget
		widget = GetComponent<UIWidget>();

		UILabel label = GetComponent<UILabel>();

		if (label != null)
        {
			if(label.overflowMethod != UILabel.Overflow.ResizeFreely)
			{
				UILabel.Overflow prevOvf = label.overflowMethod;
				float prevWidth = label.width;

				// Changes the overflow mode only long enough to read the text's unconstrained
				// printed width, then restores the original mode.
				label.overflowMethod = UILabel.Overflow.ResizeFreely;
				float expandedWidth = label.printedSize.x;

				label.overflowMethod = prevOvf;

				// For example, a 100-wide label whose text prints 150 wide gives scale 1.5 and
				// offsets of +25 and -25.
				scale = expandedWidth / prevWidth;
				startOffset = (expandedWidth - prevWidth)/2.0f;
				endOffset = -startOffset;
			}

			if(scale > 1.0f)
			{
				RalveZa.Logger.Debug("Widget Scroller: Scale is:" + scale);
				widget.onPostFill = PostFill;
			}
        }

		// Only a scale below 1 disables the component; a scale of exactly 1, as with no label or
		// with ResizeFreely already set, still starts the loop.
		if(scale < 1.0f)
		{
			//bail
			enabled = false;
			return;
		}
		else
		{
			StartCoroutine(RunAnimationSequence());
		}
	}

	public IEnumerator RunAnimationSequence()
	{
		// The move time is fixed at two seconds for every cycle.
		float moveDuration = 2f;
		while(true)
		{
			xOffset = startOffset;
			widget.MarkAsChanged();
			yield return new WaitForSeconds(startWait);

			AnimateOffset(endOffset, moveDuration);

			// The wait covers the two-second lerp that Update runs, plus the pause at the end
			// position.
			yield return new WaitForSeconds(moveDuration + endWait);
			xOffset = startOffset;
		}
	}

	/// <summary>
	/// Records the lerp endpoints and times only; Update advances the value each frame until
	/// toTime.
	/// </summary>
	void AnimateOffset(float toValue, float duration)
	{
		fromX = xOffset;
		fromTime = Time.time;

		toX = toValue;
		toTime = fromTime + duration;
	}

	void Update()
    {
		float time = Time.time;
        // Once toTime passes, nothing else is applied, so the last offset set is the one from the
        // final frame before toTime.
        if (time < toTime)
        {
            float t = (time - fromTime) / (toTime - fromTime);
            xOffset = Mathf.Lerp(fromX, toX, t);
            widget.MarkAsChanged();
        }
    }


    /// <summary>
    /// Runs after the widget builds its geometry. It scales every vertex about the widget origin,
    /// then shifts x and clamps it between the left corner (localCorners[0]) and the right corner
    /// (localCorners[2]), so text outside the widget is pressed onto its edges.
    /// </summary>
    public void PostFill(UIWidget widget, int bufferOffset, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		if(scale != 1.0f)
		{
			for (int i = 0; i < verts.size; ++i)
			{
				// Multiplies the whole vector, so y and z are scaled as well as x.
				verts.buffer[i] *= scale;
			}
		}

		for (int i = 0; i < verts.size; ++i)
        {
            verts.buffer[i].x += xOffset;

			if(verts.buffer[i].x < widget.localCorners[0].x)
			{
				verts.buffer[i].x = widget.localCorners[0].x;
			}

			if(verts.buffer[i].x > widget.localCorners[2].x)
			{
				verts.buffer[i].x = widget.localCorners[2].x;
			}
        }

	}
}
