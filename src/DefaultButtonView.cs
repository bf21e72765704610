/*
 * Drives a UI button's appearance and layout from a few state flags using a dirty flag. Setters
 * and press or release callbacks only change state and set isDirty. Update then runs UpdateValues
 * and reapplies the highlight once, and clears the flag. UpdateValues enables input, tints the
 * widget by state, and, when an indent container exists, creates the indent content from a prefab,
 * lets that content anchor and recolour itself, and re-anchors the main container either beside
 * the indent or against the button's own left edge. SetPrice passes a price through to the indent
 * content when it is a currency view.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

namespace RalveZa
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Animator))]
    [RequireComponent(typeof(AnimatedPresentableView))]
    [RequireComponent(typeof(UIWidget))]
    public class DefaultButtonView : MonoBehaviour, IValueUpdatable
    {
        public enum SkinType : int
        {
            Default = 0,
            Alternate = 1
        }
    
        /// <summary>
        /// Fixed and ScaleToContentHorizontally place the main container to the right of the
        /// indent. The Free variants anchor it to the button's left edge instead. The Scale
        /// variants also resize the indent container to fit its content.
        /// </summary>
        public enum IndentSizingLogic : int
        {
            Fixed,
            ScaleToContentHorizontally,
            FreeFixed,
            FreeScaleToContentHorizontally
        }
    
        public InputDetectable inputDetectable;
        public UIWidget mainContainer;
        public UISprite bgGradientSprite;
        public Animator highlightAnimator;
        public LocalizedLabel label;

        [Header("Visuals and State")]
        public SkinType skinType;

        [Range(0, 1)] public float stateTweenDuration = 0.1f;
        /// <summary>
        /// These flags are serialized so that edits in the inspector take effect through the same
        /// dirty-flag refresh.
        /// </summary>
        [SerializeField] protected bool buttonEnabled = true;
        [SerializeField] protected bool buttonPressed;
        [SerializeField] protected bool buttonSelected;
        [SerializeField] protected bool highlightEnabled;

        [SerializeField]
        [Header("Indent Button Info (Can be null)")] 
        protected bool usesIndentInfo = true;
        public UIWidget indentContainer;
        public UIWidget indentContentContainer;
        
        [AssetSelector("Assets/Prefabs/UI/Generic/ButtonIndentContent", "*.prefab", typeof(DefaultButtonIndentContentView))]
        public GameObject indentContentPrefab;
        public IndentSizingLogic indentSizingLogic = IndentSizingLogic.Fixed;

        // State properties for quick viewing in the inspector. Do not assign!!!
        public bool isDirty = true;
        
        private AnimatedPresentableView _presentableView;
        private UIWidget _widget;
        private Animator _buttonAnimator;
        
        public AnimatedPresentableView presentableView
        {
            get
            {
                if (_presentableView == null)
                {
                    _presentableView = GetComponent<AnimatedPresentableView>();
                }
                
                return _presentableView;
            }
        }
        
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

        public Animator buttonAnimator
        {
            get
            {
                if (_buttonAnimator == null)
                {
                    _buttonAnimator = GetComponent<Animator>();
                }
                
                return _buttonAnimator;
            }
        }
        
        public DefaultButtonIndentContentView indentContentInstance { get; private set; }

        /// <summary>
        /// inputDetectable must be assigned before Awake runs, or subscribing to its press and
        /// release signals will fail.
        /// </summary>
        protected virtual void Awake()
        {
            inputDetectable.inputDownSignal.AddListener(OnInputDown);
            inputDetectable.inputReleaseSignal.AddListener(OnInputRelease);
        }
        
        /// <summary>
        /// Marking the button dirty on enable makes the first Update after activation reapply all
        /// of its visuals.
        /// </summary>
        protected virtual void OnEnable()
        {        
            isDirty = true;
        }

        protected virtual void OnInputDown(InputDetectable input)
        {
            // While pressed, the background gradient is flipped on both axes; releasing the button
            // restores the normal orientation.
            bgGradientSprite.flip = UIBasicSprite.Flip.Both;
            buttonPressed = true;
            
            isDirty = true;
        }

        protected virtual void OnInputRelease(InputDetectable input)
        {
            bgGradientSprite.flip = UIBasicSprite.Flip.Nothing;
            buttonPressed = false;
            
            isDirty = true;
        }

        public void SetButtonEnabled(bool val)
        {
            buttonEnabled = val;
            isDirty = true;
        }

        public void SetButtonPressed(bool val)
        {
            buttonPressed = val;
            isDirty = true;
        }

        public void SetButtonSelected(bool val)
        {
            buttonSelected = val;
            isDirty = true;
        }

        public void SetUseIndent(bool val)
        {
            usesIndentInfo = val;
            isDirty = true;
        }

        public virtual void UpdateValues()
        {
            // A disabled button has its collider turned off, so it receives no input at all.
            inputDetectable.collider.enabled = buttonEnabled;
            
            ColorID color = GetCurrentColorID();
            widget.SetActiveColorSwatch(color, true, stateTweenDuration, GoEaseType.Linear);

            if (indentContainer != null)
            {
                // The main container stays disabled while the indent is rebuilt and is re-enabled
                // before its anchors are reassigned below.
                mainContainer.enabled = false;
                indentContainer.gameObject.SetActive(usesIndentInfo);

                if (usesIndentInfo)
                {
                    InstantiateIndentContentIfNeeded();
                    
                    if (indentContentInstance != null)
                    {
                        if (indentContentInstance is IAnchorsUpdatable)
                        {
                            IAnchorsUpdatable anchorsUpdatable = indentContentInstance;
                            // The content is anchored before its width is read below, because in
                            // the scale modes UpdateAnchors is what computes that width.
                            anchorsUpdatable.UpdateAnchors(indentSizingLogic);
                        }

                        if (indentSizingLogic == IndentSizingLogic.ScaleToContentHorizontally || indentSizingLogic == IndentSizingLogic.FreeScaleToContentHorizontally)
                        {
                            // The indent container becomes the content width plus the content
                            // container's left and right margins, taken as absolute values. For
                            // example, content 100 wide with margins 10 and -10 gives 120.
                            indentContainer.width = indentContentInstance.widget.width + Mathf.Abs(indentContentContainer.leftAnchor.absolute) + Mathf.Abs(indentContentContainer.rightAnchor.absolute);
                            // Children anchored to the indent container are refreshed so they
                            // follow its new width.
                            indentContainer.gameObject.UpdateAnchorsInAllChildren();
                        }

                        if (indentContentInstance is IVisualUpdatable)
                        {
                            IVisualUpdatable visualUpdatable = indentContentInstance as IVisualUpdatable;
                            visualUpdatable.UpdateVisuals();
                        }
                    }
                }
                else
                {
                    // When the indent is turned off, everything under the content container is
                    // removed. DestroyImmediate removes it at once, which also works in edit mode,
                    // where Destroy is not allowed.
                    foreach (Transform t in indentContentContainer.transform.GetChildren())
                    {
                        DestroyImmediate(t.gameObject);
                    }
                }

                mainContainer.enabled = true;

                // Without an indent, or in a Free mode, the left edge anchors to the button's own
                // left edge (relative 0). Its offset mirrors the right margin, so a right offset
                // of -12 gives a left offset of 12.
                if (!usesIndentInfo || indentSizingLogic == IndentSizingLogic.FreeFixed || indentSizingLogic == IndentSizingLogic.FreeScaleToContentHorizontally)
                {
                    mainContainer.leftAnchor.target = widget.transform;
                    mainContainer.leftAnchor.Set(0, Mathf.Abs(mainContainer.rightAnchor.absolute));
                }
                else if (usesIndentInfo)
                {
                    if (indentSizingLogic == IndentSizingLogic.Fixed || indentSizingLogic == IndentSizingLogic.ScaleToContentHorizontally)
                    {
                        mainContainer.leftAnchor.target = indentContainer.transform;
                        // Relative 1 places the left edge on the indent container's right edge,
                        // with the same margin as the right side.
                        mainContainer.leftAnchor.Set(1, Mathf.Abs(mainContainer.rightAnchor.absolute));
                    }
                }

                // All child anchors are recomputed after the retargeting so the layout takes
                // effect in this pass.
                widget.gameObject.UpdateAnchorsInAllChildren();
            }
        }

        /// <summary>
        /// Activating sets the animator's "is_visible" bool; deactivating only disables the
        /// highlight object. Update calls this with the stored flag on each dirty pass.
        /// </summary>
        public void SetHighlightActive(bool active)
        {
            highlightEnabled = active;
            if (highlightAnimator != null)
            {
                highlightAnimator.gameObject.SetActive(active);
                if (active)
                {
                    highlightAnimator.SetBool("is_visible", active);
                }
            }
        }

        private ColorID GetCurrentColorID()
        {
            ColorID currentColorID = ColorID.Default;

            // Precedence is disabled, then pressed, then selected, then default, so a disabled
            // button never shows as pressed.
            if (!buttonEnabled)
            {
                currentColorID = ColorID.Disabled;
            }
            else if (buttonPressed)
            {
                currentColorID = ColorID.Pressed;
            }
            else if (buttonSelected)
            {
                currentColorID = ColorID.Selected;
            }

            if (skinType == SkinType.Alternate)
            {
                // The Alternate skin relies on each alternate colour being stored 50 IDs after its
                // default counterpart in ColorID.
                currentColorID = (ColorID)(50 + (int)currentColorID);
            }

            return currentColorID;
        }

        public void InstantiateIndentContentIfNeeded()
        {
            // Content is created at most once per button and only when a prefab is assigned; later
            // calls reuse the same instance.
            if (indentContentInstance != null || indentContentPrefab == null)
            {
                return;
            }
            
            GameObject goInstance = NGUITools.AddChild(indentContentContainer.gameObject, indentContentPrefab);
            indentContentInstance = goInstance.GetComponent<DefaultButtonIndentContentView>();

            // The new content's depths are adjusted relative to the content container's depth.
            NGUITools.AdjustDepth(goInstance, indentContentContainer.depth, false);
        }

        public void SetPrice(Dictionary<string, int> price)
        {
            // Uses the same selection as the currency view: the first positive amount in
            // enumeration order, and nothing happens when no amount is positive.
            KeyValuePair<string, int> currencyTypeAmountPair = price.FirstOrDefault(kv => kv.Value > 0);
            if (currencyTypeAmountPair.Value == 0)
            {
                return;
            }

            SetPrice(CurrencyType.GetTypeById(currencyTypeAmountPair.Key), currencyTypeAmountPair.Value);
        }

        /// <summary>
        /// Creates the indent content if needed, then silently ignores the price when that content
        /// is not a currency view.
        /// </summary>
        public void SetPrice(CurrencyType currencyType, int price)
        {
            InstantiateIndentContentIfNeeded();

            DefaultButtonIndentCurrencyView indentView = indentContentInstance as DefaultButtonIndentCurrencyView;
            if (indentView == null)
            {
                return;
            }

            indentView.SetCurrencyContent(currencyType, price);
            
            // Marking the button dirty makes the next Update re-measure the indent, since the new
            // amount can change the label's width.
            isDirty = true;
        }

        void Update()
        {
            if (isDirty)
            {
                UpdateValues();
                SetHighlightActive(highlightEnabled);
                isDirty = false;
            }
        }
    }
}
