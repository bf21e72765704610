/*
 * Trigger action that adds an FTUE UI element built from seven trigger parameters. Execute loads
 * the background texture from Resources under Textures/. It then passes ID, position, size, layer,
 * texture, text and color to the FtueUIContainerView on the scene object named FTUE, and it
 * finishes in the same step.
 */
using System.Collections;
using UnityEngine;
using RalveZa;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("AddFtueUI", "Add FTUE UI", "Ftue", "Adds FTUE UI.", "Adds FTUE UI with ID ({0}) at ({1}) with size ({2}) on layer ({3}) with background ({4}) and text ({5}) in color ({6}).")]
    public class AddFtueUIAction : TriggerAction
    {
        [Inject]
        public UINavigationSignal uiNavigationSignal { get; set; }

        /// <summary>
        /// Parameter index 0 fills the {0} slot of the attribute's description. Each getter reads
        /// its value again on every access.
        /// </summary>
        [TriggerParam(0, "UI ID")]
        private string id
        {
            get
            {
                return GetParamValue<string>(0);
            }
        }

        [TriggerParam(1, "Position")]
        private Vector2 position
        {
            get
            {
                return GetParamValue<Vector2>(1);
            }
        }

        [TriggerParam(2, "Size")]
        private Vector2 size
        {
            get
            {
                return GetParamValue<Vector2>(2);
            }
        }

        [TriggerParam(3, "Layer")]
        private int layer
        {
            get
            {
                return GetParamValue<int>(3);
            }
        }

        [TriggerParam(4, "Background UI path")]
        private string backgroundAsset
        {
            get
            {
                return GetParamValue<string>(4);
            }
        }
        [TriggerParam(5, "Text")]
        private string text
        {
            get
            {
                return GetParamValue<string>(5);
            }
        }
        [TriggerParam(6, "Color")]
        private UnityEngine.Color color
        {
            get
            {
                return GetParamValue<UnityEngine.Color>(6);
            }
        }
        public override IEnumerator Execute()
        {
            // For example, backgroundAsset "Ftue/Panel" loads "Textures/Ftue/Panel". A failed load
            // is only logged, and the UI is still added with a null texture.
            string loadPath = "Textures/" + backgroundAsset;
            UnityEngine.Texture background = Resources.Load<UnityEngine.Texture>(loadPath);
            if (background == null)
            {
                Logger.Error("IFtueUIService failed to load background: " + backgroundAsset);
            }

            // When no object named FTUE exists, nothing is added and the action still completes.
            UnityEngine.GameObject ftue = UnityEngine.GameObject.Find("FTUE");
            if (ftue != null)
            {
                FtueUIContainerView uiContainer = ftue.GetComponent<FtueUIContainerView>();
                uiContainer.AddUI(id, position, size, layer, background, text, color);
            }

            yield break;
        }
    }
}
