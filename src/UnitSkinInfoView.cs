/*
 * The skin info page: purchase button states from BasePurchaseButtonView plus the unit's name, a
 * 3D preview and particle effects. Awake falls back to the sibling presentable view if none is
 * assigned, and anchors the page to the main view unless sizeToScreen is off. SetUnit shows the
 * upper-cased name and starts the model load.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace RalveZa
{
    [RequireComponent(typeof(AnimatedPresentableView))]
    [RequireComponent(typeof(UIWidget))]
    public class UnitSkinInfoView : BasePurchaseButtonView
    {
        public LocalizedLabel unitNameItem;
		public UnitModelScalerView modelScalerView;
        public AnimatedPresentableView presentableView;
        public UIWidget uiWidget { get; private set; }
        
        [Inject]
        public IUnitInventoryService unitInventory { get; set; }

        public bool isOwned;
        public bool isEquipped;

        public ParticleSystem smileyParticles;
        public ParticleSystem burstParticles;

        public bool sizeToScreen = true;

        protected override void Awake()
        {
            base.Awake();
            if(presentableView == null)
            {
                presentableView = this.GetComponent<AnimatedPresentableView>();
            }
            this.uiWidget = GetComponent<UIWidget>();

            // With sizeToScreen off, the widget keeps whatever anchoring it already has.
            if (Application.isPlaying && sizeToScreen)
            {
                UIViewControllerMetaData mainView = UINavigationController.ViewByViewId(ViewId.MAINVIEW);
                uiWidget.SetAnchor(mainView.view.gameObject, 40, 40, -40, -170);
            }
        }

		public void SetUnit(KeyValuePair<ComponentedUnitModel,string> unitInfo)
        {
            unitNameItem.SetLabel(unitInfo.Value.ToUpperInvariant());
            modelScalerView.Init(unitInfo);
        } 
    }
}
