/*
 * Fills the unit more-info page for one skin: name, stats, 3D model, chassis and attack icons, and
 * feature badges. Init returns early when the skin id equals the one already shown, so a repeat
 * call leaves the page and any loading model untouched. Otherwise it stores the ids, fills the
 * stats page, starts the model load through the UnitModelScalerView on the same object, and clears
 * and then sets the badge labels. Sibling components are fetched lazily and cached.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using RalveZa;
using System;
using System.Linq;

namespace RalveZa
{
    [RequireComponent(typeof(AnimatedPresentableView))]
    [RequireComponent(typeof(UIWidget))]
    [RequireComponent(typeof(UnitModelScalerView))]
    public class UnitMoreInfoView : View
    {
        [Header("Unit")]
        public LocalizedLabel nameLabel;

        [Header("Badges")]
        public UnitMoreInfoBadgeView loaderInfoBadge;
        public UnitMoreInfoBadgeView rangedAttackInfoBadge;
        public UnitMoreInfoBadgeView aoeAttackInfoInfoBadge;
        public UnitMoreInfoBadgeView burdenInfoBadge;

        [Header("Pages")]
        public UnitMoreInfoStatsPageView statsPage;

        [Inject]
        public IUnitPrefabService unitPrefabService { get; set; }
        [Inject]
        public IPlayerColorService playerColorService { get; set; }
        public GameObject currentDravavikInstance { get; private set; }
        public UnitPrefabSettings currentDravavikPrefabSettings { get; private set; }
        /// <summary>
        /// Starts null, so a first Init with a null id returns early as well.
        /// </summary>
        [System.NonSerialized]
        public string skinId;
        [System.NonSerialized]
        public KeyValuePair<ComponentedUnitModel, string> unitInfo;

        AnimatedPresentableView _presentableView;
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

        UIWidget _widget;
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

        UnitModelScalerView _modelScaler;
        public UnitModelScalerView modelScaler
        {
            get
            {
                if(_modelScaler == null)
                {
                    _modelScaler = GetComponent<UnitModelScalerView>();
                }
                return _modelScaler;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // base.Awake runs before anchoring here. The offsets match the directory menu: 40 on
            // the left, bottom and right, and 170 from the top.
            if (Application.isPlaying)
            {
                UIViewControllerMetaData mainView = UINavigationController.ViewByViewId(ViewId.MAINVIEW);
                widget.SetAnchor(mainView.view.gameObject, 40, 40, -40, -170);
            }
        }

        public void Init(string skinId, KeyValuePair<ComponentedUnitModel, string> unitInfo)
        {
            if(skinId == this.skinId)
            {
                return;
            }
            this.skinId = skinId;
            this.unitInfo = unitInfo;

            //Fill in the stats part of the page
            statsPage.UpdateStats(unitInfo.Key);

            //Set name of unit
            nameLabel.SetLabel(unitInfo.Value.ToUpperInvariant());

            //Init model (will async load it)
            modelScaler.Init(unitInfo);

            //Set the armor type
            var chassisIcon = GUIUtils.GetUnitChassisIconTextureName(unitInfo.Key.unitModel.chassisType);
            // The chassis type string serves as both the icon lookup key and the label key.
            statsPage.armorTypeInfo.Init(chassisIcon, unitInfo.Key.unitModel.chassisType);

            //Set the attack type
            var attk = unitInfo.Key.unitModel.GetAttackComponents().FirstOrDefault();
            // Only the first attack component sets the attack type and badges; a unit with no
            // attacks skips them.
            if (attk != null)
            {
                // As with chassis, the attack type is both the icon lookup key and the label key.
                var attkIcon = GUIUtils.GetUnitAttackIconTextureName(attk.attack_type);
                statsPage.attackTypeInfo.Init(attkIcon, attk.attack_type);
            }

            // Cleared first so labels from a previously shown skin do not remain when the new unit
            // lacks that feature. Only the text is emptied; the badges are not hidden here.
            rangedAttackInfoBadge.contentLabel.SetLabel(string.Empty);
            aoeAttackInfoInfoBadge.contentLabel.SetLabel(string.Empty);
            loaderInfoBadge.contentLabel.SetLabel(string.Empty);


            // A first attack that is both indirect and area-of-effect sets both badges.
            if (attk != null && attk.IsIndirectAttack())
            {
                rangedAttackInfoBadge.contentLabel.SetLabel("UNIT_STAT_RANGED_ATTACK");
            }
            if (attk != null && attk.IsAoeAttack())
            {
                aoeAttackInfoInfoBadge.contentLabel.SetLabel("UNIT_STAT_AOE");
            }
            // The loader badge depends on the unit model having an UnloadComponentModel and is
            // independent of attacks.
            if (unitInfo.Key.unitModel.GetComponent<UnloadComponentModel>() != null)
            {
                loaderInfoBadge.contentLabel.SetLabel("UNIT_STAT_LOADER");
            }
        }
    }
}
