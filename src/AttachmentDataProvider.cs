/*
 * Serves attachment items loaded from every manifest matching its id, with several items per file.
 * It also builds per-request variants whose component lists include upgrade components, looking up
 * component types through the injected component provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using strange.extensions.tasks.impl;
using strange.extensions.injector.api;

namespace RalveZa
{
	public class AttachmentDataProvider : AbstractVersionedKeyedGameDataProvider<AttachmentVO>, IAttachmentDataProvider
	{

        [Inject]
        public IVersionedKeyedGameDataProvider<ComponentVO> componentDataProvider { get; set; }

        protected override string GetDataId()
        {
            return "attachment-*";
        }

        /// <summary>
        /// Upgrades apply only to UNIT-slot attachments. Each upgrade id is appended, and when the
        /// upgrade is an ATTACK component, the attachment's last ATTACK component is removed first.
        /// Example: [c1 attack, c2] with attack upgrade u becomes [c2, u], while a non-attack
        /// upgrade v gives [c1, c2, v]. Unknown ids throw from GetItemData.
        /// </summary>
        public AttachmentVO GetAttachment(string id, List<string> upgradeComponentIds)
        {
            var attVO = GetItemData(id).Clone();
            if (upgradeComponentIds != null && upgradeComponentIds.Count > 0)
            {
                if(attVO.slot == AttachmentSlotType.UNIT.id)
                {
                    foreach(string upgradId in upgradeComponentIds)
                    {
                        if (string.IsNullOrEmpty(upgradId))
                        {
                            Logger.Error("Null or empty upgrade id in upgrade list for attachment : " + id);
                            continue;
                        }
                        ComponentVO c = componentDataProvider.GetItemData(upgradId);
                        if (ComponentType.GetById(c.type).value == ComponentTypeValue.ATTACK)
                        {
                            string componentReplacementId = string.Empty;
                            foreach (string compId in attVO.component_list)
                            {
                                ComponentVO upgradingC = componentDataProvider.GetItemData(compId);
                                if(ComponentType.GetById(upgradingC.type).value == ComponentTypeValue.ATTACK)
                                {
                                    componentReplacementId = upgradingC.id;
                                }
                            }
                            if (string.IsNullOrEmpty(componentReplacementId) == false)
                            {
                                Logger.Log("See an upgraded attack component : " + upgradId + " taking out " + componentReplacementId, GameLoggerLevel.DATA_PROVIDER);
                                attVO.component_list.Remove(componentReplacementId);
                            }
                        }
                        Logger.Log("Adding upgrade id : " + upgradId + " to attachment " + id, GameLoggerLevel.DATA_PROVIDER);
                        attVO.component_list.Add(upgradId);
                    }
                }
            }
            return attVO;
        }

        /// <summary>
        /// The argument is lowercased but stored slots are compared exactly, so only lowercase
        /// stored values can match.
        /// </summary>
        public AttachmentVO[] GetCeoAttachmentsBySlot(string slot)
        {
            slot = slot.ToLower();
            return keyedData.Values.Where(vo => vo.slot.Equals(slot)).ToArray();
        }

        protected override DataLoadMethod GetDataLoadMethod()
        {
            return DataLoadMethod.MultipleItemsPerManifest;
        }
       
    }
}
