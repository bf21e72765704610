/*
 * Adds a leading quick-battle row to the player's battle list. Row 0 uses its own prefab and
 * dispatches the quick-battle signal when clicked. Every other row N corresponds to match N-1 in
 * the sorted input, so the input and output lists are offset by one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
    public class MyBattlesListViewDataSource : BattlesListViewDataSource
    {
        [Inject]
        public QuickBattleCellSelected quickBattleCellSelected { get; set; }

        [Inject]
        public CustomMatchSelectedSignal customMatchSelectedSignal { get; set; }

        [Inject]
        public ICurrentMatchService currentMatchService { get; set; }

        [Inject]
        public LoginSignal loginSignal { get; set; }

        public GameObject randomPlayerPrefab;
        public GameObject createBattlePrefab;

        /// <summary>
        /// Index 0 is the inserted quick-battle row. Every other index uses the default battle cell
        /// prefab.
        /// </summary>
        public override GameObject PrefabForIndex(int index)
        {
            if (index == 0)
            {
                return randomPlayerPrefab;
            }
            return defaultPrefab;
        }

        public override List<BattleCellInfo> TransformInputToOutputData(List<MatchVO> input)
        {
            List<BattleCellInfo> cellInfoList = base.TransformInputToOutputData(input);
            // Inserting at position 0 shifts every real match down by one. For example, output row
            // 1 is match 0.
            cellInfoList.Insert(0, new BattleCellInfo(BattleCellType.BattleCellRandom));
            return cellInfoList;
        }

        public override void OnCellSelected(BattleCellView view, int index)
        {
            view.OnSelectedAction = delegate ()
            {
                if (index == 0)
                {
                    quickBattleCellSelected.Dispatch();
                }
                else
                {
                    if (OnCellClickedInputData != null)
                    {
                        // The index minus one undoes the shift. For example, clicking row 2
                        // reports input match 1.
                        OnCellClickedInputData(GetData()[index - 1]);
                    }
                }

                // The output row is passed with no offset, because the output list already
                // includes the quick-battle row.
                if (OnCellClickedOutputData != null)
                {
                    OnCellClickedOutputData(view, GetOutputData()[index]);
                }
            };
        }
    }

    /// <summary>
    /// Uses the base battle list behavior as it is, sorted by update time with no extra rows.
    /// </summary>
    public class TheirBattlesListViewDataSource : BattlesListViewDataSource
    {
    }
}
