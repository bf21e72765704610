/*
 * Builds invasion cells from matches and their mission templates. Each cell gets the remaining
 * time lock, mission text and visuals, a practice or skirmish type and a price. Reward quantities
 * are filled in later: for each match a product request is sent, and its callback updates the
 * matching cell view already in the list and marks it dirty.
 */
using System.Collections.Generic;

namespace RalveZa
{
    public class InvasionListViewDataSource : DefaultListViewDataSource<MatchVO, InvasionCellInfo, InvasionCellView>
    {
        [Inject]
        public IMatchService matchService { get; set; }

        [Inject]
        public IServerTimeService serverTimeService { get; set; }

        [Inject]
        public IProductService productService { get; set; }

        [Inject]
        public IVersionedKeyedGameDataProvider<MapVO> mapData { get; set; }

        [Inject]
        public IVersionedKeyedGameDataProvider<MissionVO> missionData { get; set; }

        public override List<InvasionCellInfo> TransformInputToOutputData(List<MatchVO> input)
        {
            var outputData = new List<InvasionCellInfo>();
            foreach (var match in input)
            {
                // The mission is looked up by the match's template id before the metadata check,
                // so the template must exist even for matches that are then skipped.
                var missionData = this.missionData[match.match_template_id];
                if (match.metadata == null)
                {
                    Logger.Error("Invasion matches should always have meta data!");
                    continue;
                }

                var cellInfo = new InvasionCellInfo();
                // This is the time remaining until the lock time, measured against server time. A
                // lock time earlier than the server time gives a negative value.
                cellInfo.timeLock = match.time_lock - serverTimeService.GetServerTimeSinceEpoch();
                cellInfo.matchId = match.match_id;
                cellInfo.title = missionData.name;
                cellInfo.description = missionData.description;
                cellInfo.visualId = missionData.visual_id;
                // Any match with at least one turn counts as in progress.
                cellInfo.inProgress = match.turns > 0;

                // Prioritizing invasion practice match type > other match types 
                if (match.metadata.ContainsKey(MatchService.PRACTICE_MODE_META_KEY))
                {
                    cellInfo.matchType = InvasionCellInfo.EInvasionCellMatchType.Practice;
                }
                else if (match.metadata.ContainsKey(MatchService.SKIRMISH_SCENARIO_META_KEY))
                {
                    cellInfo.matchType = InvasionCellInfo.EInvasionCellMatchType.Skirmish;
                }

                // Each pass overwrites the price, so a mission with several price entries shows
                // the last one enumerated.
                foreach (var pair in missionData.price)
                {
                    cellInfo.price = pair;
                }
                outputData.Add(cellInfo);
                // The request completes later, after this method has returned its list. The lambda
                // captures this iteration's cellInfo so the callback can find the right match by
                // id.
                productService.RequestProductEntries(missionData.reward_entry_ids, null, (GetProductEntryResponseVO productResponse, bool success) =>
                {
                    OnProductReceived(productResponse, success, cellInfo);
                });
            }
            return outputData;
        }

        /// <summary>
        /// Only views present in _viewList when the response arrives are updated. When several
        /// product records come back, the last one's quantity is the one that stays on the cell.
        /// </summary>
        private void OnProductReceived(GetProductEntryResponseVO productResponse, bool success, InvasionCellInfo cellInfo)
        {
            if (productResponse != null && productResponse.items != null)
            {
                foreach (var entriesVo in productResponse.items)
                {
                    foreach (var record in entriesVo.product_records)
                    {
                        foreach (var cellView in this._viewList)
                        {
                            if (cellView.cellInfo.matchId == cellInfo.matchId)
                            {
                                cellView.cellInfo.rewardQuantity = record.quantity;
                                cellView.cellInfo.isDirty = true;
                            }
                        }
                    }
                }
            }
            else
            {
                Logger.Error("No valid product response received for daily quest");
            }
        }
    }
}
