/*
 * Assembles a unit from attachments: the constructor copies the VO's fields, creates one empty
 * slot per listed slot type, then asks the factory for each default attachment and puts it in the
 * first free slot that fits. A missing or unplaced attachment sets failedToCreateUnit, and then no
 * UnitModel is built. Otherwise a UnitVO is made from component fields, wrapped in a UnitModel
 * linked back to this object, and every component gets its state fields and associatedUnit.
 * Component state is saved and restored through "slot|attachment|component" identifier strings.
 */
using System.Collections.Generic;
using System.Linq;
using RalveZa;
using UnityEngine;

namespace RalveZa {

	public class ComponentedUnitModel {
		public int uid;
		public string id;
		public string name;
		public int upgrade_level;
		public string description;
		public string selectedSkinId;
		public string unitClass;
		public UnitModel unitModel;
		public int deployCost;
		public int pointValue;
		public string droppedLootId;
		public List<AttachmentSlot> attachmentSlots;

		/// <summary>
		/// When true the constructor skips GenerateUnitModel, so unitModel stays null.
		/// </summary>
		bool failedToCreateUnit; // if this is set to true, we shouldn't add unit to the map

		public ComponentedUnitModel (
			ComponentedUnitVO vo, int unitUid, IAttachmentFactory attachmentFactory
		) {
			failedToCreateUnit = false;
			this.vo = vo;
			this.id = vo.id;
			this.name = vo.name;
			this.upgrade_level = vo.upgrade_level;
			this.description = vo.description;
			this.unitClass = vo.unit_class;
			deployCost	= vo.deploy_cost;
			pointValue = vo.point_value;
			droppedLootId = vo.dropped_loot_id;
			// Slots must exist before attachments are added, because AddAttachment only fills
			// existing slots.
			InitAttachmentSlots(vo.attachment_slots);
			AddAttachments(vo.default_attachments, attachmentFactory);

			// Only an exact "building" entry among the raw slot strings marks the unit as a
			// building.
			bool isBuilding = vo.attachment_slots.Contains ("building");
			if (!failedToCreateUnit) {
				GenerateUnitModel (unitUid, isBuilding);
			}
		}

		public ComponentedUnitVO vo { get; private set; }

		public string GetVisualId() {
			// Without visual ids this logs and returns an empty string; without a selected skin,
			// or with one the map lacks, it returns the first entry the map enumerates.
			if (vo.visual_ids == null || vo.visual_ids.Count == 0) {
				Logger.Error("No visual id for: "+name);
				return string.Empty;
			}
			string v;
			if (string.IsNullOrEmpty(selectedSkinId) || 
				!vo.visual_ids.TryGetValue(selectedSkinId, out v )) {
				return vo.visual_ids.First().Value;
			}
			return v;

		}

		/// <summary>
		/// One slot per string in list order, so a type listed twice gives two slots of that type.
		/// </summary>
		void InitAttachmentSlots(List<string> attachment_slots) {
			attachmentSlots = new List<AttachmentSlot>();
			foreach(string slotType in attachment_slots) {
				AttachmentSlot attSlot = new AttachmentSlot(AttachmentSlotType.StringToSlotType(slotType));
				attachmentSlots.Add(attSlot);
			}
		}

		/// <summary>
		/// Stops at the first attachment the factory cannot create, and attachments placed before
		/// it stay in their slots; a placement failure inside AddAttachment sets the flag but does
		/// not stop the loop.
		/// </summary>
		void AddAttachments(List<SlotAttachmentTupleVO> attachments, IAttachmentFactory attachmentFactory){

			foreach(SlotAttachmentTupleVO currentVO in attachments){
				//create one of each attachment needed for this unit
				AttachmentModel attachment = attachmentFactory.CreateAttachment(currentVO.id);
				if (attachment == null) {
					Logger.Warn("Could not create attachment: "+currentVO.id);
					failedToCreateUnit = true;
					break;
				} else {
					AddAttachment(attachment);
				}

			}
		}


		/// <summary>
		/// Scans slots in order and takes the first empty one the attachment fits, so two
		/// attachments of one kind fill the first two matching slots.
		/// </summary>
		void AddAttachment(AttachmentModel attachment) {
			bool success = false;
			foreach(AttachmentSlot slot in attachmentSlots)
			{
				if(slot.attachment == null && slot.CheckAttachmentFits(attachment)) {
					success = true;
					slot.AddAttachment(attachment);
					break;
				}
			}

			if(!success) {
				failedToCreateUnit = true;
				Logger.Error("Did not find a place to put attachment : " + attachment + " : " + attachment.associatedSlot);
			}
	    }

		void GenerateUnitModel (int unitUid, bool isBuilding) {
			
			// The UnitVO is built from component fields before the UnitModel exists; component
			// state fields and associatedUnit links are set only afterwards.
			UnitVO unitVO = GenerateUnitVO(unitUid);
			UnitModel m = new UnitModel(unitVO);
			unitModel = m;

			// assign the components to unitModel
			this.unitModel.componentedUnit = this;
			this.unitModel.isBuilding = isBuilding;

			// Generate the components states
			GenerateComponentStates();

			// assign all components to unit
			// this lets components call functions on their unit
			foreach(AttachmentSlot slot in attachmentSlots)
			{
				if(slot.attachment != null) {
					foreach(ComponentModel component in slot.attachment.components){
						component.associatedUnit = m;
					}
				}
			}
		}


		private UnitVO GenerateUnitVO(int unitUid){
			// Chassis type, move points and movement type come from the first component holding
			// the field (null or 0 when none does); hp_max and armor are sums across all
			// components.
			UnitVO result = new UnitVO {
				uid = unitUid,
				id = id,
				name = name,
				unit_class = unitClass,
				chassis_type = GetComponentsField<string>(ComponentField.CHASSIS_TYPE),
				vision_terrain = new List<TerrainModifierVO> (),
				move_points = GetComponentsField<int>(ComponentField.MOVEMENT_POINTS),
				movement_type = GetComponentsField<string>(ComponentField.MOVEMENT_TYPE),
				point_value = pointValue,
				dropped_loot_id = droppedLootId,
				deploy_cost = deployCost,
				hp_max = GetCumulativeComponentsField(ComponentField.HEALTH),
				armor = GetCumulativeComponentsField(ComponentField.ARMOR)
			};
			return result;
		}

		public List<ComponentModel> GetComponents() {
			List<ComponentModel> result = new List<ComponentModel>();
			foreach(AttachmentSlot slot in attachmentSlots){
				if(slot.attachment != null) {
					foreach(ComponentModel component in slot.attachment.components){
						result.Add(component);
					}
				}
			}
			return result;
		}

		public List<AffectComponentModel> GetAffectComponents() {
			List<AffectComponentModel> result = new List<AffectComponentModel>();
			foreach(AttachmentSlot slot in attachmentSlots){
				if(slot.attachment != null) {
					foreach(ComponentModel component in slot.attachment.components){
						if(component is AffectComponentModel) {
							result.Add (component as AffectComponentModel);
						}
					}
				}
			}
			return result;
		}

		public List<AttackComponentModel> GetAttackComponents() {
			List<AttackComponentModel> result = new List<AttackComponentModel>();
			foreach(AttachmentSlot slot in attachmentSlots){
				if(slot.attachment != null) {
					foreach(ComponentModel component in slot.attachment.components){
						// Subclasses pass the is test too, so a DummyAttackComponentModel would be
						// returned.
						if(component is AttackComponentModel) {
							result.Add (component as AttackComponentModel);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns true at the first attack component allowed to move and act, and false when there
		/// is none.
		/// </summary>
		public bool CanAnyAttackComponentMoveAndAttack() {
			foreach(AttachmentSlot slot in attachmentSlots){
				if(slot.attachment != null) {
					foreach(ComponentModel component in slot.attachment.components){
						if(component is AttackComponentModel) {
							AttackComponentModel attackComponent = component as AttackComponentModel;
							if (attackComponent.canMoveAndAct) {
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		public List<AuraComponentModel> GetAuraComponents() {
			List<AuraComponentModel> result = new List<AuraComponentModel>();
			foreach(AttachmentSlot slot in attachmentSlots){
				if(slot.attachment != null) {
					foreach(ComponentModel component in slot.attachment.components){
						if(component is AuraComponentModel) {
							result.Add (component as AuraComponentModel);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the value from the first component, in slot then component order, that holds the
		/// field; with none it returns default(T), such as null for a string or 0 for an int.
		/// </summary>
		public T GetComponentsField<T>(ComponentFieldBase<T> field) {
			foreach(AttachmentSlot slot in attachmentSlots){
				if(slot.attachment != null) {
					if (slot.attachment.components != null) {
						foreach(ComponentModel component in slot.attachment.components){
							if(component != null && component.ContainsFieldKey(field)) {
								return component.GetFieldValue<T>(field);
							}
						}
					}
				}
			}

			return default(T);
		}

		/// <summary>
		/// Adds the field from every component that holds it; components without it add nothing,
		/// null ones are logged and skipped, and a unit with none returns 0.
		/// </summary>
		public int GetCumulativeComponentsField(ComponentFieldBase<int> field) {
			int cumulativeValue = 0;
			foreach(AttachmentSlot slot in attachmentSlots){
				if(slot.attachment != null) {
					if (slot.attachment.components != null) {
						foreach(ComponentModel component in slot.attachment.components){
							if(component != null) {
								if(component.ContainsFieldKey(field)) {
									cumulativeValue += component.GetFieldValue<int>(field);
								}
							} else {
								Logger.Error("Attachment : " + slot.attachment.vo.id + " has bad components");
							}

						}
					}
				}
			}

			return cumulativeValue;
		}

		public void GenerateComponentStates() {
			List<ComponentModel> components = GetComponents();
			foreach(ComponentModel component in components) {
				if(component != null) {
					component.AddStateFields();
				}

			}
		}

		/// <summary>
		/// Each component may yield several states, all tagged with the same identifier so
		/// SetComponentStateData can find the component again.
		/// </summary>
		public List<ComponentState> GenerateComponentStateVOs() {
			List<ComponentState> result = new List<ComponentState> ();

			string componentIdentifier = "";

			foreach(AttachmentSlot slot in attachmentSlots){
				if(slot.attachment != null) {
					foreach(ComponentModel component in slot.attachment.components){
						if(component != null) {

							componentIdentifier = GenerateComponentStateIdentifier(slot, component);

							result.AddRange(component.GetComponentStateVOs(componentIdentifier));

						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Example: slot type S, attachment "a1" and component "c1" give "S|a1|c1"; the slot type's
		/// string form must parse back through StringToSlotType for the lookup to match.
		/// </summary>
		string GenerateComponentStateIdentifier(AttachmentSlot slot, ComponentModel component) {
			return slot.slotType + "|" + slot.attachment.vo.id + "|" + component.id;
		}

		/// <summary>
		/// The slot is found by type and by the attachment it holds, so of two slots of one type
		/// that hold the same attachment the first is taken.
		/// </summary>
		ComponentModel FindComponentByStateIdentifier(string componentIdentifier) {
			// Empty entries are dropped, so none of the three ids may be empty or contain '|',
			// otherwise the parts shift and the wrong index is read.
			string[] splitIdentifiers = componentIdentifier.Split(new char[]{'|'}, System.StringSplitOptions.RemoveEmptyEntries);
			string slotSearchString = splitIdentifiers[0];
			string componentSearchString = splitIdentifiers[2];

			string attachmentSearchString = splitIdentifiers[1];

			AttachmentSlot search = attachmentSlots.Find(item => { return item.slotType == AttachmentSlotType.StringToSlotType(slotSearchString)
				&& item.attachment != null && item.attachment.vo.id == attachmentSearchString; });
			// Returns null when no slot matches, and the inner Find returns null when no component
			// id matches.
			if (search != null && search.attachment != null) {
				ComponentModel foundComponent = search.attachment.components.Find(item => {
					return item.id == componentSearchString;
				});

				return foundComponent;
			} else {
				return null;
			}
		}

		public void SetComponentStateData(ComponentState stateData) {
			ComponentModel foundComponent = FindComponentByStateIdentifier(stateData.componentIdentifier);

			// The identifier must match a component of this unit; the lookup returns null
			// otherwise.
			foundComponent.GrabStateFieldValue(stateData);
		}

		/*
		 * CEO Chassis Cost Restriction
		 */
		public bool CeoChassisCostRestrictionValid() {
			// Returns true for every unit; no cost is checked.
			return true;
		}
	}
}
