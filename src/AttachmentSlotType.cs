using System.Collections.Generic;
using System;



namespace RalveZa {
	/// <summary>
	/// Used to determine if an attachment can be attached to a specific attachment slot, a chassis can only have the chass_infantry attachment type
	/// and a aptor_gun attachment can go on either the left arm or right arm slot if there is no limit standard. Is also used to limit the number of attachments of
	/// a certain type to one only.
	/// </summary>
	public struct AttachmentSlotType {

		/// <summary>
		/// Value type whose identity is its id string; equality and hashing use only the id.
		/// </summary>
		public string id {get;private set;}
		private AttachmentSlotType(string id) {
			this.id = id;
		}


		public static readonly AttachmentSlotType INVALID = new AttachmentSlotType("invalid");
		public static readonly AttachmentSlotType HEAD    = new AttachmentSlotType("head");
		public static readonly AttachmentSlotType CHASSIS = new AttachmentSlotType("chassis");
		public static readonly AttachmentSlotType ARM_R   = new AttachmentSlotType("arm_r");
		public static readonly AttachmentSlotType ARM_L   = new AttachmentSlotType("arm_l");
		public static readonly AttachmentSlotType LEGS    = new AttachmentSlotType("legs");

		public static readonly AttachmentSlotType UNIT    = new AttachmentSlotType("unit");
		public static readonly AttachmentSlotType UNIT_BODY = new AttachmentSlotType("unit_body");
		public static readonly AttachmentSlotType BUILDING = new AttachmentSlotType("building");


		/// <summary>
		/// DEPRECATED - CEO no longer exists.
		/// </summary>
		public static AttachmentSlotType[] DEFAULT_CEO_SLOT_ORDER = new AttachmentSlotType[] {
			AttachmentSlotType.HEAD,
			AttachmentSlotType.CHASSIS,
			AttachmentSlotType.LEGS,
			AttachmentSlotType.ARM_L,
			AttachmentSlotType.ARM_R
		};

		/// <summary>
		/// UNIT_BODY is not in this table, so StringToSlotType("unit_body") logs an error and
		/// returns INVALID.
		/// </summary>
		private static Dictionary<string, AttachmentSlotType> stringToSlotLookup = new Dictionary<string, AttachmentSlotType>() {
			{ INVALID.id, INVALID },
			{ HEAD.id, HEAD },
			{ CHASSIS.id, CHASSIS },
			{ ARM_R.id, ARM_R },
			{ ARM_L.id, ARM_L },
			{ LEGS.id, LEGS },
			{ UNIT.id, UNIT },
			{ BUILDING.id, BUILDING }
		};

		public override bool Equals(object obj) {
			// The cast throws for any object that is not an AttachmentSlotType.
			return id == ((AttachmentSlotType)obj).id;
		}

		public override int GetHashCode() {
			return id.GetHashCode();
		}

		public override string ToString() {
			return id;
		}

		/// <summary>
		/// Right-arm parts reuse left-arm IDs, for example "arm_l_gun" becomes "arm_r_gun"; other
		/// slots keep the ID unchanged.
		/// </summary>
		public static string GetFullPartId(AttachmentSlotType slot, string partId) {
			if (slot == AttachmentSlotType.ARM_R) {
				return partId.Replace ("arm_l_", "arm_r_");
			}
			// Otherwise
			return partId;
		}

		public static AttachmentSlotType StringToSlotType(string slotType) {
			AttachmentSlotType outAttachmentSlotType;
			// A null slotType throws here, because Dictionary lookups reject null keys.
			if (!stringToSlotLookup.TryGetValue(slotType, out outAttachmentSlotType)) {
				Logger.Error("ConvertSlotStringToSlotType : Invalid slot : " + slotType);
				return AttachmentSlotType.INVALID;
			}
			return outAttachmentSlotType;
		}

		/// c1 right, c2 is left
		public static bool operator == (AttachmentSlotType c1, AttachmentSlotType c2){
			return c1.id == c2.id;
		}
		/// c1 right, c2 is left
		public static bool operator != (AttachmentSlotType c1, AttachmentSlotType c2){
			return c1.id != c2.id;
		}
	}
}
