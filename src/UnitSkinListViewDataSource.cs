/*
 * Turns skin ids into skin cells. A skin needs both a visual entry and an inventory entry;
 * otherwise it is left out with a log message. Each cell records ownership, selection and price.
 * Views are created inactive with auto-present off.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
    public class UnitSkinListViewDataSource : DefaultListViewDataSource<string, UnitSkinCellInfo, UnitSkinCellView>
    {
        [Inject]
        public IUnitInventoryService unitInventory { get; set; }

        [Inject]
        public IUnitDataProvider unitData { get; set; }

        public override List<UnitSkinCellInfo> TransformInputToOutputData(List<string> input)
        {
            var outputData = new List<UnitSkinCellInfo>();
            foreach (var skinId in input)
            {
                KeyValuePair<ComponentedUnitModel, string> skinVisualData;
                // Skins without visual data are logged as errors and skipped, so the output can be
                // shorter than the input.
                if (!unitData.skinVisualLookup.TryGetValue(skinId, out skinVisualData))
                {
                    Logger.Error(string.Format("trying to get skinId: {0} failed", skinId));
                    continue;
                }

                UnitInventoryItemData itemData;
                // Skins missing from the inventory lookup are also skipped, but with only a debug
                // log.
                if (!unitInventory.skinDataLookup.TryGetValue(skinId, out itemData))
                {
                    Debug.Log(string.Format("trying to get skinId: {0}, for visual id: {1}", skinId, skinVisualData.Value));
                    continue;
                }

                var skinData = new UnitSkinCellInfo();
                skinData.isOwned = (itemData.itemVO != null);
                skinData.skinID = skinId;
                skinData.skinVisualID = skinVisualData.Value;
                // A skin counts as selected only when it is the unit's selected skin and is also
                // owned. For example, an unowned selected skin shows as not selected.
                skinData.isSelected = (skinVisualData.Key.selectedSkinId == skinId) && itemData.itemVO!=null;
                // The price is null when no product entry exists for the skin.
                skinData.price = itemData.productEntryVO != null ? itemData.productEntryVO.price : null;

                outputData.Add(skinData);
            }
            return outputData;
        }

        public override UnitSkinCellView ViewForIndex(int index, GameObject parent)
        {
            UnitSkinCellView cellView = base.ViewForIndex(index, parent);
            // The cell is returned inactive with auto-present turned off.
            cellView.skinButton.presentableView.autoPresent = false;
            cellView.gameObject.SetActive(false);
            return cellView;
        }
    }
}
