/*
 * Runs staggered scale or alpha reveals over a list of UI transforms. Each public method starts a
 * coroutine that first puts every item into its start state and waits the optional delay. It then
 * tweens the first maxVisible items one after another, perItemDelay apart, and finally snaps the
 * rest straight to the end state. Items whose start or end state is invisible (any zero scale
 * axis, or zero alpha) are deactivated, and they are reactivated only when their tween begins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RalveZa
{
    public class UIAnimationService : IAnimationService
	{
        public void TweenItemsScale(List<Transform> items, float delay, float duration, float perItemDelay, Vector3 fromScale, Vector3 toScale, int maxVisible)
        {
            // Returns at once to the caller. The work runs as a coroutine through CoroutineUtil,
            // so the items must stay alive until it finishes.
            CoroutineUtil.StartCoroutine(TweenItemsScaleImpl(items, delay, duration, perItemDelay, fromScale, toScale, maxVisible));
        }

        private IEnumerator TweenItemsScaleImpl(List<Transform> items, float delay, float duration, float perItemDelay, Vector3 fromScale, Vector3 toScale, int maxVisible)
        {
            foreach (Transform item in items)
            {
                item.localScale = fromScale;
                if (fromScale.x == 0f || fromScale.y == 0f || fromScale.z == 0f)
                {
                    item.gameObject.SetActive(false);
                }
                else
                {
                    item.gameObject.SetActive(true);
                }
            }

            if (delay > 0f)
            {
                yield return new WaitForSeconds(delay);
            }

            // A maxVisible of 0 means all items. Example: with 5 items and maxVisible 3, items 0
            // to 2 start after the delay, then after perItemDelay and after 2 × perItemDelay.
            // After a third wait, items 3 and 4 jump to toScale.
            if (maxVisible == 0 || maxVisible > items.Count)
                maxVisible = items.Count;

            foreach (Transform item in items.GetRange(0, maxVisible))
            {
                if (fromScale.x == 0f || fromScale.y == 0f || fromScale.z == 0f)
                {
                    item.gameObject.SetActive(true);
                }
                // The coroutine does not wait for this tween, only for perItemDelay, so several
                // items animate at once when perItemDelay is shorter than duration.
                GoKitTweenExtensions.scaleTo(item, duration, toScale, false);
                yield return new WaitForSeconds(perItemDelay);
            }
            // Runs only after the last staggered wait, so the items past maxVisible all change
            // together at the end rather than at the start.
            foreach (Transform item in items.GetRange(maxVisible, items.Count - maxVisible))
            {
                item.localScale = toScale;
                if (toScale.x == 0f || toScale.y == 0f || toScale.z == 0f)
                {
                    item.gameObject.SetActive(false);
                }
                else
                {
                    item.gameObject.SetActive(true);
                }
            }
        }

        public void TweenItemsAlpha(List<Transform> items, float delay, float duration, float perItemDelay, float fromAlpha, float toAlpha, int maxVisible)
        {
            // Each item's UIWidget is looked up once here, before the coroutine starts.
            List<UIWidget> convertedItems = new List<UIWidget>();
            foreach (Transform item in items)
            {
                UIWidget itemUIWidget = item.gameObject.GetComponent<UIWidget>();
                convertedItems.Add(itemUIWidget);
            }
            CoroutineUtil.StartCoroutine(TweenItemsAlphaImpl(convertedItems, delay, duration, perItemDelay, fromAlpha, toAlpha, maxVisible));
        }

        private IEnumerator TweenItemsAlphaImpl(List<UIWidget> items, float delay, float duration, float perItemDelay, float fromAlpha, float toAlpha, int maxVisible)
        {
            foreach (UIWidget item in items)
            {
                item.color = new Color(item.color.r, item.color.g, item.color.b, fromAlpha);
                if (fromAlpha == 0f)
                {
                    item.gameObject.SetActive(false);
                }
                else
                {
                    item.gameObject.SetActive(true);
                }
            }

            if (delay > 0f)
            {
                yield return new WaitForSeconds(delay);
            }

            if (maxVisible == 0 || maxVisible > items.Count)
                maxVisible = items.Count;

            foreach (UIWidget item in items.GetRange(0, maxVisible))
            {
                if (fromAlpha == 0f)
                {
                    item.gameObject.SetActive(true);
                }
                AnimateAlpha(item, duration, fromAlpha, toAlpha);
                yield return new WaitForSeconds(perItemDelay);
            }

            foreach (UIWidget item in items.GetRange(maxVisible, items.Count - maxVisible))
            {
                item.color = new Color(item.color.r, item.color.g, item.color.b, toAlpha);
                if (toAlpha == 0f)
                {
                    item.gameObject.SetActive(false);
                }
                else
                {
                    item.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Reuses a TweenAlpha already on the widget's GameObject, or adds one, then restarts it
        /// from fromAlpha with ease-in-out. Calling it again on the same item replaces the earlier
        /// settings.
        /// </summary>
        private void AnimateAlpha(UIWidget item, float duration, float fromAlpha, float toAlpha)
        {
            var tweenAlpha = GameObjectUtil.GetAndAddIfMissingComponent<TweenAlpha>(item.gameObject);
            tweenAlpha.duration = duration;
            tweenAlpha.from = fromAlpha;
            tweenAlpha.to = toAlpha;
            tweenAlpha.method = UITweener.Method.EaseInOut;
            tweenAlpha.ResetToBeginning();
            tweenAlpha.PlayForward();
        }
    }
}
