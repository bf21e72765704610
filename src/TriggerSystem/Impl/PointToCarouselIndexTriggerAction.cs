/*
 * Scrolls a carousel widget to a given index for the tutorial. The carousel is found by its
 * trigger ID and passed, together with the index, to the UI tutorial service.
 */
using System;
using System.Collections;
using RalveZa;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl
{
    /// <summary>
    /// The description text shows ({1}) before ({0}), so the index is printed first even though the
    /// carousel id is parameter 0.
    /// </summary>
    [TriggerAction("FocusCarouselOnIndex", "Focus carousel on index", "UI",
        "Focuses a carousel to a specific index.",
        "Focus on index ({1}) in ({0}) carousel.")]
    public class PointToCarouselIndexTriggerAction : TriggerAction
    {

        [Inject]
        public IUITutorialService tutorialService { get; set; }

        [Inject]
        public ITriggerIDService triggerIDService { get; set; }

        [TriggerParam(0, "Carousel UI ID")]
        string carouselId
        {
            // These getters call GetParamValue on actionParameters, reading position 0 for the
            // carousel id and position 1 for the index.
            get { return actionParameters.GetParamValue<string>(0); }
        }

        [TriggerParam(1, "Index")]
        int index
        {
            get { return actionParameters.GetParamValue<int>(1); }
        }

        public override IEnumerator Execute()
        {
            GameObject carousel = triggerIDService.GetWidgetByID(carouselId);
            tutorialService.SetScrollerToIndex(carousel, index);
            yield break;
        }
    }
}
