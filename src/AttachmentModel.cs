/*
 * Builds an attachment from its value object by resolving the slot string to a slot type, creating
 * each listed component through the factory, and copying the visual and texture ids. When
 * GameProperties.forcedComponents is non-empty, the comma-separated components it names are
 * appended to every attachment built. The attachment's price is the sum of its components' values.
 */
using System;
using System.Collections.Generic;


namespace RalveZa
{
    public class AttachmentModel
    {


        public string visualId;
        public string textureId;
        public AttachmentSlotType associatedSlot;

        public List<ComponentModel> components;
        public AttachmentVO vo;

        public AttachmentModel(AttachmentVO vo, IComponentFactory componentFactory) {
			associatedSlot = AttachmentSlotType.INVALID;
			components = new List<ComponentModel>();
			this.vo = vo;
			// Unknown slot strings log an error and become INVALID, so such an attachment matches
			// only a slot whose type is also INVALID.
			associatedSlot = AttachmentSlotType.StringToSlotType(vo.slot);
			
			// Components the factory returns as null are dropped here.
			foreach (string comp in vo.component_list) {
				ComponentModel component = componentFactory.CreateComponent(comp);
				if (component != null) {
					components.Add(component);
				}
				
			}

			if (!string.IsNullOrEmpty(GameProperties.forcedComponents)) {
				Logger.Warn("Forcing following components to all units: " + GameProperties.forcedComponents);
				// For example, "a,b" yields two extra components, "a" and "b".
				var forcedComponentList = new List<string>(GameProperties.forcedComponents.Split(','));
				forcedComponentList.ForEach((string comp) => {
					components.Add(componentFactory.CreateComponent(comp));
				});
			}

            visualId = vo.visual_id;
            textureId = vo.texture_id;
        }

        public override string ToString() {
            // Concatenating with the empty string gives "" rather than null when the id is null.
            return string.Empty 
                + vo.id;
        }

        public int GetAttachmentPrice() {
            var price = 0;
            // Null entries are logged and skipped; the rest are summed, so values 100 and 25 give
            // a price of 125.
            foreach (var component in components) {
                if (component != null) {
                    price += component.value;
                }
                else {
                    Logger.Error("GetAttachmentPrice : Missing a component in attachment : " + vo.id);
                }
            }

            return price;

        }
    }
}
