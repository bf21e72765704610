/*
 * Reveals a reward panel section by section and keeps a running total in the section at index 4.
 * StartRevealSequence shows the frame, starts the total section at zero, then awaits sections 0 to
 * 3 in order. Each RevealSection adds its value to cumulativeValue and rewrites the total label.
 * Awake and OnEnable hide every widget and zero the total, so each activation starts blank.
 */
using System;
using System.Collections;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
    public class ResultsScreenRewardSectionView : View
    {
        public UISprite sectionFrameSprite;
        public UISprite[] sectionBackings;
        public UILabel[] sectionHeaders;
        public UILabel[] sectionValuesLabels;
        public UISprite cumulativeSectionCoinSprite;
        public UILabel[] sectionConnectionLabels;

        private int[] values;
        private int cumulativeValue;

        #region Injects
        [Inject]
        public IAudioService audioService { get; set; }
        #endregion

        protected override void Awake()
        {
            base.Awake();
            HideAll();
            cumulativeValue = 0;
        }

        protected void OnEnable()
        {
            HideAll();
            cumulativeValue = 0;
        }

        /// <summary>
        /// Headers and value labels are indexed by the backings' length, so those arrays must be at
        /// least as long. Connection labels may be shorter and are checked per index.
        /// </summary>
        private void HideAll()
        {
            cumulativeSectionCoinSprite.enabled = false;
            sectionFrameSprite.enabled = false;
            for (int i = 0; i < sectionBackings.Length; i++)
            {
                sectionBackings[i].enabled = false;
                sectionHeaders[i].enabled = false;
                sectionValuesLabels[i].enabled = false;
                if (i < sectionConnectionLabels.Length)
                {
                    sectionConnectionLabels[i].enabled = false;
                }
            }
        }

        public IEnumerator StartRevealSequence(int[] sectionValues)
        {
            values = sectionValues;
            sectionFrameSprite.enabled = true;

            cumulativeValue = 0;

            StartCoroutine(RevealSection(4, cumulativeValue)); // cumulative section

            for (int i = 0; i < 4; i++)
            {
                // Each section is awaited and RevealSection yields once, so sections appear a
                // frame apart. The values array needs at least four entries.
                yield return StartCoroutine(RevealSection(i, values[i]));
            }
            yield return null;
        }

        private IEnumerator RevealSection(int sectionIndex, int sectionValue)
        {
            // N0 adds group separators and drops decimals, e.g. 1234 becomes "1,234" under an
            // English culture.
            sectionValuesLabels[sectionIndex].text = String.Format("{0:N0}", sectionValue);

            sectionBackings[sectionIndex].enabled = true;
            sectionHeaders[sectionIndex].enabled = true;
            if (sectionIndex == 4)
            {
                cumulativeSectionCoinSprite.enabled = true;
            }
            sectionValuesLabels[sectionIndex].enabled = true;

            StartCoroutine(AddToCumulative(sectionValue));

            if (sectionIndex < sectionConnectionLabels.Length)
            {
                sectionConnectionLabels[sectionIndex].enabled = true;
            }
            yield return null;
        }

        /// <summary>
        /// Runs up to its yield as soon as it is started, so the total label updates in the same
        /// frame. Values 100, 200, 300 and 400 leave it at 1,000.
        /// </summary>
        private IEnumerator AddToCumulative(int amount)
        {
            cumulativeValue += amount;
            sectionValuesLabels[4].text = String.Format("{0:N0}", cumulativeValue);
            yield return null;
        }

    }
}
