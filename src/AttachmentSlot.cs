
/*
 * Holds at most one attachment for a fixed slot type. An attachment is accepted only if its slot
 * type matches and the slot is empty, and it is removed only when the same instance is passed
 * back. OnSlotModified runs after each successful add or remove.
 */
namespace RalveZa
{
    public class AttachmentSlot
    {   
        public AttachmentSlotType slotType;

        public AttachmentSlot(AttachmentSlotType slot) {
            this.slotType = slot;
        }

        public AttachmentModel attachment;

        public void AddAttachment(AttachmentModel uAttachment) {
			// If the type differs or the slot is occupied, nothing changes and no error is raised,
			// so callers must check IsSlotAvailable or CheckAttachmentFits to learn the outcome.
			if(CheckAttachmentFits(uAttachment) && attachment == null)
			{		

				this.attachment = uAttachment;
				this.OnSlotModified(); //when a slot is modified, necessary properties will need to be updated	

			}						
        }

        public void RemoveAttachment(AttachmentModel uAttachment) {
            // Reference comparison: any other attachment leaves the slot untouched.
            if (this.attachment == uAttachment) {
                this.attachment = null;
                this.OnSlotModified(); //when a slot is modified, necessary properties will need to be updated	

            }
        }

        public void OnSlotModified() {
            
        }



        public bool CheckAttachmentFits(AttachmentModel uAttachment) {
            // Uses the struct's overloaded ==, which compares ids, so an "arm_l" attachment does
            // not fit an ARM_R slot.
            if(uAttachment.associatedSlot == slotType) {
				return true;
			} 
			return false;
        }

        public bool IsSlotAvailable() {
            return (attachment == null);
        }

        public override string ToString() {
            // Produces, for example, "head : EMPTY" or "head : " followed by the attachment's id.
            return string.Empty 
                + slotType.id
                + " : "
                + (attachment != null ? attachment.ToString() : "EMPTY");
        }
    }
}
