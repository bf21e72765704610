/*
 * Displays one objective row: a title sprite, a localized description, and a progress area that
 * shows either an icon or a formatted count. UpdateProgress first hides both progress widgets. It
 * then shows the count text for objectives with more than one step, or calls Complete when a
 * single-step objective reaches 1. ExpandCoroutine and CollapseCoroutine fade the row's widgets in
 * or out over 0.2 seconds, choosing whichever progress widget is currently active.
 */
using System.Collections;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class ObjectiveEntryView : View
    {
        [SerializeField]
        private UISprite m_objectiveTitleIcon = null;

        [SerializeField]
        private LocalizedLabel m_objectiveDescription;

        [SerializeField]
        private UISprite m_objectiveProgressIcon = null;

        [SerializeField]
        private LocalizedLabel m_objectiveProgressText = null;

        public ObjectiveEntryView()
        {
            
        }

        public void SetTitle(string spriteName)
        {
            m_objectiveTitleIcon.spriteName = spriteName;
        }

        public void SetDescription(string desc)
        {
            m_objectiveDescription.SetLabel(desc);
        }

        /// <summary>
        /// With max 1 and progress 0 neither progress widget is shown. With max 5 and progress 2,
        /// the OBJECTIVE_PROGRESS string is formatted with 2 and 5 as its two arguments.
        /// </summary>
        public void UpdateProgress(int progress, int max)
        {
            m_objectiveProgressIcon.gameObject.SetActive(false);
            m_objectiveProgressText.gameObject.SetActive(false);

            if(max == 1)
            {
                if(progress == 1)
                {
                    Complete();
                }
            }
            else
            {
                m_objectiveProgressText.gameObject.SetActive(true);

                string progressTxt = Localization.Get("OBJECTIVE_PROGRESS");
                m_objectiveProgressText.localizedText = string.Format(progressTxt, progress, max);
            }
        }

        public void Complete()
        {
            m_objectiveProgressText.gameObject.SetActive(false);
            m_objectiveProgressIcon.gameObject.SetActive(true);
        }

        public IEnumerator ExpandCoroutine()
        {
            AnimateAlpha(m_objectiveTitleIcon, 0.2f, 0.0f, 1.0f);
            AnimateAlpha(m_objectiveDescription.GetComponent<UILabel>(), 0.2f, 0.0f, 1.0f);
            
            // The active state left by UpdateProgress or Complete decides which progress widget
            // fades, while the other stays hidden.
            if(m_objectiveProgressIcon.gameObject.activeSelf)
            {
                AnimateAlpha(m_objectiveProgressIcon, 0.2f, 0.0f, 1.0f);
            }
            else
            {
                AnimateAlpha(m_objectiveProgressText.GetComponent<UILabel>(), 0.2f, 0.0f, 1.0f);
            }
            // Ends in the same frame after starting the tweens, so a caller yielding on this
            // coroutine does not wait for the fade to finish.
            yield break;
        }

        public IEnumerator CollapseCoroutine()
        {
            AnimateAlpha(m_objectiveTitleIcon, 0.2f, 1.0f, 0.0f);
            AnimateAlpha(m_objectiveDescription.GetComponent<UILabel>(), 0.2f, 1.0f, 0.0f);
            
            if(m_objectiveProgressIcon.gameObject.activeSelf)
            {
                AnimateAlpha(m_objectiveProgressIcon, 0.2f, 1.0f, 0.0f);
            }
            else
            {
                AnimateAlpha(m_objectiveProgressText.GetComponent<UILabel>(), 0.2f, 1.0f, 0.0f);
            }

            yield break;
        }

        /// <summary>
        /// Reuses the widget's TweenAlpha or adds one, so each call overwrites duration, from and
        /// to and restarts from the beginning, cutting off any fade still running on that widget.
        /// </summary>
        private TweenAlpha AnimateAlpha(UIWidget item, float duration, float fromAlpha, float toAlpha)
        {
            TweenAlpha tween = GameObjectUtil.GetAndAddIfMissingComponent<TweenAlpha>(item.gameObject);
            tween.duration = duration;
            tween.from = fromAlpha;
            tween.to = toAlpha;
            tween.method = UITweener.Method.EaseInOut;
            tween.ResetToBeginning();
            tween.PlayForward();
            return tween;
        }
    }
}
