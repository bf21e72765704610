/*
 * Fills an info panel for one unit: health label and bar, armor and attack icons chosen by type
 * strings, aura section, name, stats with aura bonuses, team color and a portrait. UpdateUnitInfo
 * stores the model and then drives all of these in a fixed order; the private setters read the
 * stored model, so it must be set first. Aura bonuses are stored by SetStatBonuses and appear only
 * on the next UpdateUnitInfo. Most widget references are checked for null before use, so a layout
 * may leave them unassigned.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
    public class UnitInfoBasicView : View
	{
		[Inject]
		public IBundledTexturesLibrary      bundledTextureLibrary { get; set; }
	
		public GameObject        	        healthGroup;
		public LocalizedLabel            	    healthLabel;
		
		public UISprite                 armorSprite;
		public LocalizedLabel          	    armorLabel;
		public StatModificationView     armorMod;

		public LocalizedLabel                	nameLabel;
        public LocalizedLabel                   buildingNameLabel;//used instead of nameLabel for buildings
		
		public LocalizedLabel		        attackLabel;
		public StatModificationView     attackMod;

		public LocalizedLabel               	movementLabel;
        public StatModificationView     movementMod;

		public UISprite		            chassisTypeSprite;
		public UISprite		            weaponTypeSprite;

		public LocalizedLabel                	destructionPointLabel;
		public LocalizedLabel			        pointLabel;

		//for aura
		public GameObject                       auraParent;
        public LocalizedLabel                		auraLabel;
        public UISprite                 auraSprite;
        public LocalizedLabel                		auraBonusLabel;

		public Transform					generalParent;
		public int                        auraSectionHeight = 75;
        private UnitHealthBarView         _healthBar;
        public GameObject                 healthBarAnchor;
        public GameObject                 healthBarPrefab;
        /// <summary>
        /// Creates the bar under healthBarAnchor on first access and reuses it after that. Returns
        /// null when no prefab is assigned, and logs an error when the created object lacks a
        /// UnitHealthBarView.
        /// </summary>
        public UnitHealthBarView healthBar
        {
            get
            {
                if (healthBarPrefab == null) return null;
                
                if (_healthBar == null)
                {
                    GameObject go = NGUITools.AddChild(healthBarAnchor, healthBarPrefab);
                    _healthBar = go.GetComponent<UnitHealthBarView>();
                }

                if (_healthBar == null)
                {
                    Logger.Error("Unit health bar creation failed in Ceo Deploy, check if healthBarPrefab game object contains UnitHealthBarView component");
                }
                return _healthBar;
            }
        }
		public StylizedImageView unitStylizedImage;
		public UISprite unitFrame;
		public Color friendColor;
		public Color enemyColor;
		/// <summary>
		/// Set by UpdateUnitInfo and read by SetName, SetStats, SetAttackAndArmorIcons and
		/// UpdateUnitNameWithPointValue.
		/// </summary>
		private UnitModel unitModel;
		
		//stat modification from auras
		private int armorBonus;
		private AuraIndicatorStatus armorAura;
		private int attackBonus;
		private AuraIndicatorStatus attackAura;
		private int movementBonus;
		private AuraIndicatorStatus movementAura;
        /// <summary>
        /// Shows the health group and initialises the bar before SetHealth, which updates both.
        /// unitIndex goes to SetName, where -1 selects the name-with-points form.
        /// </summary>
        public void UpdateUnitInfo(UnitModel unitModelInput, int unitIndex, Color uiColor)
		{
			unitModel = unitModelInput;

			if(healthGroup!=null)
			{
				healthGroup.SetActive(true);
			}
            if(healthBar != null)
            {
                healthBar.Init(unitModel);
            }
            SetHealth(unitModelInput.hp);
			SetAttackAndArmorIcons();
			SetAuraInfo(unitModelInput);
            SetName(unitIndex);
            SetStats();
			SetTeamColor(uiColor);
			
			//load the image
			if(unitStylizedImage != null && bundledTextureLibrary != null)
			{
				// The callback sets the portrait once the library supplies the texture for the
				// unit's visual id.
				bundledTextureLibrary.LoadUnitTexture(unitModel.componentedUnit.GetVisualId(), (Texture2D texture2d) =>
				                                          {
				                                              unitStylizedImage.SetCurrentImage(texture2d);
				});
			}
			
			// Buildings hide the weapon icon and show buildingNameLabel in place of nameLabel;
			// other units do the reverse.
			if(unitModel.isBuilding)
			{
				if(weaponTypeSprite!=null)
				{
					weaponTypeSprite.gameObject.SetActive(false);
				}

				if(buildingNameLabel!=null)
				{
					this.buildingNameLabel.gameObject.SetActive(true);
				}
				// Like buildingNameLabel, nameLabel is skipped when it is not assigned.
				if(nameLabel!=null)
				{
					this.nameLabel.gameObject.SetActive(false);
				}
			}
			else
			{
				if(weaponTypeSprite!=null)
				{
					weaponTypeSprite.gameObject.SetActive(true);
				}

				if(buildingNameLabel!=null)
				{
					this.buildingNameLabel.gameObject.SetActive(false);
				}
				if(nameLabel!=null)
				{
					this.nameLabel.gameObject.SetActive(true);
				}
			}
            
        }

        private void SetName(int unitIndex)
        {
            //Set unit's name and index, index -1 means no need to assign index.

            string unitClass = unitModel.unitClass;

            // Strips the unit_skin_ prefix from the skin id and upper-cases the rest; if the
            // result exists as a localization key, it replaces the class as the name. For example,
            // unit_skin_frost becomes FROST.
            string localizedSkinName = unitModel.componentedUnit.selectedSkinId.Replace("unit_skin_", string.Empty).ToUpper();
            if (Localization.Exists(localizedSkinName))
            {
                unitClass = localizedSkinName;
            }        

            if (nameLabel != null)
            {
                // Any index other than -1 goes to UpdateUnitName, which shows index + 1.
                if (unitIndex != -1)
                {
                    UpdateUnitName(unitClass, unitIndex);
				}				
				else
                {
                    UpdateUnitNameWithPointValue(unitClass, unitModel.pointValue);
                }
            }
        }

		//This function takes stat bonuses from auras and applies to unit stats
		public void SetStatBonuses(
		                           int armorBonus, 
		                           AuraIndicatorStatus armorAura,
		                           int attackBonus,
		                           AuraIndicatorStatus attackAura,
		                           int movementBonus,
		                           AuraIndicatorStatus movementAura
		                           ){
			// Only stores the values; they reach the labels when SetStats next runs from
			// UpdateUnitInfo.
			this.armorBonus = armorBonus;
			this.armorAura = armorAura;
			this.attackBonus = attackBonus;
			this.attackAura = attackAura;
			this.movementBonus = movementBonus;
			this.movementAura = movementAura;

		}

        private void SetStats()
        {
			if(armorLabel!=null)
			{
				armorLabel.localizedText = unitModel.armor.ToString();
				if(armorMod!=null)
				{
					armorMod.SetStatBonus(armorBonus);
					armorMod.SetAuraColors(armorAura);
				}
			}

			if(attackLabel!=null)
			{
				
				// Only the first attack component's damage is shown. With no attack components the
				// label reads 0 and attackMod is left as it was.
				if(unitModel.GetAttackComponents().Count>0)
				{
					attackLabel.localizedText = unitModel.GetAttackComponents()[0].damage.ToString();
					if(attackMod!=null)
					{
						attackMod.SetStatBonus(attackBonus);
						attackMod.SetAuraColors(attackAura);
					}
				}
				else
				{
					attackLabel.SetLabel("0");
				}
			}

			if(movementLabel!=null)
			{
				
				movementLabel.localizedText = unitModel.movePoints.ToString();
				if(movementMod!=null)
				{
					movementMod.SetStatBonus(movementBonus);
					movementMod.SetAuraColors(movementAura);
				}
			}
        }

        /// <summary>
        /// Applies the team color to the icons, the frame and every assigned name and point label.
        /// </summary>
        private void SetTeamColor(Color colorToUse)
        {
			if(chassisTypeSprite!=null)
			{
				chassisTypeSprite.color = colorToUse;
			}

			if(weaponTypeSprite!=null)
			{
				weaponTypeSprite.color = colorToUse;
			}

			if(nameLabel!=null)
			{
				nameLabel.label.color = colorToUse;
			}

			if(unitFrame != null)
			{
				unitFrame.color = colorToUse;
			}
            if (buildingNameLabel != null)
            {
                buildingNameLabel.label.color = colorToUse;
            }
			if(destructionPointLabel!=null)
			{
				destructionPointLabel.label.color = colorToUse;
			}
			if(pointLabel!=null)
			{
				pointLabel.label.color = colorToUse;
			}
		}

		private void SetAuraInfo(UnitModel unitModel)
		{
			// Only units flagged isDravavik have an aura section; for all others it is hidden and the
			// stats block moves back to the top.
			if(!unitModel.isDravavik)
			{
				if(auraParent!=null)
				{
					auraParent.SetActive(false);
				}
				if(generalParent!=null)
				{
					generalParent.localPosition = Vector3.zero;
				}

				return;
			}

			// If any of the three aura widgets is missing, the method stops here, before
			// auraParent and generalParent are touched, and leaves them as they were.
			if(auraLabel == null || auraSprite == null || auraBonusLabel == null)
			{
				return;
			}

			if(auraParent!=null)
			{
				auraParent.SetActive(true);
			}
			if(generalParent!=null)
			{
				// Moves the stats block down by auraSectionHeight to make room; for example, 75
				// gives y = -75.
				generalParent.localPosition = new Vector3(0.0f, -auraSectionHeight);
			}
			
			List<AuraComponentModel> aurasComps = unitModel.GetAuraComponents();
			// Without an aura component, the label shows UNIT_NO_AURA and the icon and bonus value
			// are hidden.
			if(aurasComps.Count < 1)
			{
				auraLabel.SetLabel("UNIT_NO_AURA");

				auraSprite.gameObject.SetActive(false);
				auraBonusLabel.gameObject.SetActive(false);
				return;
			}
            else
            {
            	auraSprite.gameObject.SetActive(true);
				auraBonusLabel.gameObject.SetActive(true);
				
            }

			//we will check each component, regardless
			AuraComponentModel auraModel = aurasComps[0];
			// Stays true only if every effect targets ALLIED; a single other target makes the
			// label say that units lose.
			bool isBuffing = true;
			foreach (AuraEffectTargetData data in auraModel.effectTargetData)
			{

				IComponentEffectModel eff = data.effect;
				
				if(data.targetGroup!=EffectTargetType.ALLIED)
				{
					isBuffing = false;
				}
				
				//attack damage effect
				if( eff is AttackDamageComponentEffectModel )
				{

					if(auraSprite != null)
					{
						auraSprite.spriteName = "icon_attack";
					}
					AttackDamageComponentEffectModel attackEffect = eff as AttackDamageComponentEffectModel;
					
		            if (auraBonusLabel != null)
		            {
						// Positive damage gets a plus sign in green; zero or negative damage is
						// shown unchanged in red. For example, 2 gives +2 and -1 gives -1.
						if(attackEffect.damage>0)
						{
							auraBonusLabel.SetLabel("+" + attackEffect.damage.ToString());
							auraBonusLabel.label.color = Color.green;
						}
						else
						{
							auraBonusLabel.SetLabel(attackEffect.damage.ToString());
							auraBonusLabel.label.color = Color.red;
		                }
                                    
                    }

            	}

				// Each matching effect overwrites the icon and the bonus text, so when there are
				// several, the last attack or armor effect in the list is the one shown.
				if(eff is ArmorComponentEffectModel)
				{
					if(auraSprite != null)
					{
						auraSprite.spriteName = "icon_armor";
					}
					ArmorComponentEffectModel armEffect = eff as ArmorComponentEffectModel;
					
					if(auraBonusLabel!=null)
					{
						// Positive armor is shown with a plus sign in grey; zero or negative armor
						// in red.
						if(armEffect.armor>0)
						{
							auraBonusLabel.SetLabel("+" + armEffect.armor.ToString());
							auraBonusLabel.label.color = Color.grey;
						}
						else
						{
							auraBonusLabel.SetLabel(armEffect.armor.ToString());
							auraBonusLabel.label.color = Color.red;
						}
					}
				}
				
			}

			if(auraLabel != null)
			{
				if(isBuffing)
				{
					auraLabel.SetLabel("UNIT_AURA_UNITS_GAIN");
				}
				else
				{
					auraLabel.SetLabel("UNIT_AURA_UNITS_LOSE");
				}
			}

		}
		
		/// <summary>
		/// Public, so health can change without a full UpdateUnitInfo; it updates the bar, creating
		/// it on first use, and the label.
		/// </summary>
		public void SetHealth(int health)
		{
            if(healthBar != null)
            {
                healthBar.UpdateHealthBar(health);
            }

			if(healthLabel != null)
			{
				healthLabel.localizedText = health.ToString();
			}
		}

		private void SetAttackAndArmorIcons()
		{
			string armorIconName = "icon_armor";
			// Chassis types not listed keep the generic armor icon.
			switch(unitModel.chassisType )
			{
				case "d_agile":
					armorIconName = "icon_armor_light";
					break;
				case "d_balanced":
					armorIconName = "icon_armor_medium";
					break;
				case "d_heavy":
					armorIconName = "icon_armor_heavy";
					break;
			}
			if(armorSprite!=null)
			{
				armorSprite.spriteName = armorIconName;
			}

			List<AttackComponentModel> attackComps = unitModel.GetAttackComponents();
			// Each component overwrites the weapon icon, so the last one in the list decides it;
			// with no attack components the icon keeps its previous sprite.
			foreach(AttackComponentModel attackComp in attackComps)
			{
				string attackIconName = "icon_attack";
				switch(attackComp.attack_type)
				{
					case "anti_light":
						attackIconName = "icon_attack_light";
						break;
					case "anti_medium":
						attackIconName = "icon_attack_medium";
						break;
					case "anti_heavy":
						attackIconName = "icon_attack_heavy";
						break;
					case "all_round":
						attackIconName = "icon_attack_allround";
						break;
				}
				
				if(weaponTypeSprite!=null)
				{
					weaponTypeSprite.spriteName = attackIconName;
				}
			}
		}
		
		public void UpdateUnitNameWithPointValue(string name, int pointValue)
		{
            // A unit named Tower is displayed as Ice Block.
            if (name == "Tower")
            {
                name = "Ice Block";
            }
			// On buildings the label used is buildingNameLabel, which is skipped when not assigned.
			LocalizedLabel unitLabel = nameLabel;
			if(unitModel.isBuilding)
			{
				unitLabel = buildingNameLabel;
			}
            if(unitLabel != null)
            {
                unitLabel.SetLabel(name);
            }
			// When a separate point label is assigned, the value goes there; otherwise it is
			// appended to the name, for example "Name (150)".
			if(destructionPointLabel!=null)
			{
				destructionPointLabel.SetLabel(pointValue.ToString());
			}
			else if(unitLabel != null)
			{
				unitLabel.localizedText = string.Format("{0} ({1})", unitLabel.localizedText, pointValue);
			}
		}

        /// <summary>
        /// Unlike the other setters, this one does not check nameLabel for null; SetName calls it
        /// only when nameLabel is assigned. A count of -1 sets the name through SetLabel; otherwise
        /// it localizes the name and appends count + 1, so index 0 shows 1.
        /// </summary>
        public void UpdateUnitName(string name, int count = -1) 
        {

            if(count==-1)
            {
                nameLabel.SetLabel(name);
            }
            else
            {
                nameLabel.localizedText = string.Format("{0} {1}",Localization.Get(name),count + 1);
            }
		}
	}
}
