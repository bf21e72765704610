/*
 * Coordinates fifteen injected data providers so that a match has all its data before it starts.
 * LoadLatestData starts every provider with GameDataType.FILE, while LoadDataFromHashes hands each
 * provider the JSON hash map that SerializeHashes built from match settings, so that a second
 * client loads the same file versions. Every provider reports through its own lambda to
 * CheckCompleteStatus, which shares a counter, the first error and the loading flag across both
 * load methods. When the last answer arrives, the effect cache is refreshed, maps and units are
 * verified, and the caller's callback runs once.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

namespace RalveZa
{
    /// <summary>
    /// Loads or reproduces from file hashes the fifteen data sets a match needs, and reports once
    /// when all are done.
    /// </summary>
    public class MatchDataController : IMatchDataController
    {
        /// <summary>
        /// Must equal the number of providers started in both load methods, or completion fires
        /// early or never.
        /// </summary>
        private const int TOTAL_DATA_COUNT = 15;

        /// <summary>
        /// Counts provider answers, success or failure, in the current load; it is reset only when
        /// a load starts and is compared with TOTAL_DATA_COUNT.
        /// </summary>
        private int currentDataCompleteCount;
        /// <summary>
        /// Each new load replaces it; it receives "all-match-data", the overall success flag, and
        /// either the first error or "ok".
        /// </summary>
        private Action<string, bool, string> completeCallback;
        /// <summary>
        /// Set when either load method starts and cleared only when the fifteenth answer arrives,
        /// so a provider that never calls back leaves every later load call throwing.
        /// </summary>
        private bool dataIsLoading;
        /// <summary>
        /// Stores only the first failure message of a load; later failures are just logged, and the
        /// field is cleared on completion so no old error carries into the next load.
        /// </summary>
        private string loadError;

        /// <summary>
        /// Each of the fifteen providers below appears once in LoadLatestData, LoadDataFromHashes
        /// and SerializeHashes; adding or removing one means changing all three and
        /// TOTAL_DATA_COUNT.
        /// </summary>
        [Inject]
        public IAttachmentDataProvider attachmentData { get; set; }

        [Inject]
        public ICombatTableDataProvider combatTableData { get; set; }

        [Inject]
        public IVersionedKeyedGameDataProvider<ComponentVO> componentData { get; set; }

        [Inject]
        public IVersionedKeyedGameDataProvider<ComponentEffectVO> componentEffectData { get; set; }

        [Inject]
        public IVersionedKeyedGameDataProvider<MapVO> mapData { get; set; }

        [Inject]
        public IVersionedKeyedGameDataProvider<MatchSettingsVO> matchSettingsData { get; set; }

        [Inject]
        public IVersionedKeyedGameDataProvider<string> matchResultData { get; set; }

        [Inject]
        public IVersionedKeyedGameDataProvider<MissionVO> missionData { get; set; }

        [Inject]
        public IMovementCostDataProvider movementCostData { get; set; }

        [Inject]
        public IVersionedKeyedGameDataProvider<TerrainVO> terrainData { get; set; }

        [Inject]
        public IUnitDataProvider unitData { get; set; }

        [Inject]
        public IVersionedKeyedGameDataProvider<LootVO> lootData { get; set; }

        [Inject]
        public IVersionedKeyedGameDataProvider<MissionObjectiveVO> missionObjectiveData { get; set; }

        [Inject]
        public IVersionedKeyedGameDataProvider<PvpMapVO> pvpMapData { get; set; }

        [Inject]
        public ITriggerDataProvider triggerCollectionData { get; set; }

        /// <summary>
        /// This is not a counted provider; its cache is only refreshed after every provider has
        /// answered.
        /// </summary>
        [Inject]
        public IComponentEffectFactory componentEffectFactory { get; set; }

        public void LoadLatestData(Action<string, bool, string> callback) {
            // Only one load may run at a time, because both load methods share the counter and the
            // callback.
            if (dataIsLoading) {
                // Throws before any field is touched, so the running load keeps its callback,
                // counter and error.
                throw new Exception("Data is already loading!");
            }

            dataIsLoading = true;
            Logger.Log("Loading latest data", GameLoggerLevel.DATA_PROVIDER);

            // Stored before any provider starts, so a provider that answers synchronously still
            // reaches the caller's callback.
            completeCallback = callback;

            // The counter is reset before any Init, since a provider may call back synchronously.
            currentDataCompleteCount = 0;

            // The name in each lambda tags log lines and the stored error text, so it should match
            // the provider it wraps.
            componentData.Init(GameDataType.FILE, (ok, status) => {CheckCompleteStatus("componentData", ok, status);});
            componentEffectData.Init(GameDataType.FILE, (ok, status) => {CheckCompleteStatus("componentEffectData", ok, status);});
            lootData.Init(GameDataType.FILE, (ok, status) => {CheckCompleteStatus("lootData", ok, status);});
            unitData.Init(GameDataType.FILE, (ok, status) => {CheckCompleteStatus("unitData", ok, status);});
            attachmentData.Init(GameDataType.FILE, (ok, status) => {CheckCompleteStatus("attachmentData", ok, status);});
            combatTableData.Init(GameDataType.FILE, (ok, status) => {CheckCompleteStatus("combatTableData", ok, status);});
            movementCostData.Init(GameDataType.FILE, (ok, status) => {CheckCompleteStatus("movementCostData", ok, status);});
            terrainData.Init(GameDataType.FILE, (ok, status) => {CheckCompleteStatus("terrainData", ok, status);});
            mapData.Init(GameDataType.FILE, (ok, status) => {CheckCompleteStatus("mapData", ok, status);});
            missionObjectiveData.Init(GameDataType.FILE, (ok, status) => {CheckCompleteStatus("missionObjectiveData", ok, status);});
            matchSettingsData.Init(GameDataType.FILE, (ok, status) => {CheckCompleteStatus("matchSettingsData", ok, status);});
            matchResultData.Init(GameDataType.FILE, (ok, status) => {CheckCompleteStatus("matchResultData", ok, status);});
            missionData.Init(GameDataType.FILE, (ok, status) => {CheckCompleteStatus("missionData", ok, status);});
            pvpMapData.Init(GameDataType.FILE, (ok, status) => {CheckCompleteStatus("pvpMapData", ok, status);});
            triggerCollectionData.Init(GameDataType.FILE, (ok, status) => {CheckCompleteStatus("triggerCollectionData", ok, status);});
        }

        /// <summary>
        /// Gathers the file hashes the given settings use, so the other side can load the same data
        /// through LoadDataFromHashes.
        /// </summary>
        public string SerializeHashes(MatchSettingsVO settings) {
            Logger.Log("Serializing hashes", GameLoggerLevel.DATA_PROVIDER);

            // The providers fill it through AddHashes; which keys they use is up to each provider.
            Dictionary<string, List<string>> dataFileHashes = new Dictionary<string, List<string>>();

            // Get Hashes for match settings
            componentData.AddHashes(settings, dataFileHashes);
            componentEffectData.AddHashes(settings, dataFileHashes);
            lootData.AddHashes(settings, dataFileHashes);
            unitData.AddHashes(settings, dataFileHashes);
            attachmentData.AddHashes(settings, dataFileHashes);
            combatTableData.AddHashes(settings, dataFileHashes);
            movementCostData.AddHashes(settings, dataFileHashes);
            terrainData.AddHashes(settings, dataFileHashes);
            mapData.AddHashes(settings, dataFileHashes);
            missionObjectiveData.AddHashes(settings, dataFileHashes);
            matchSettingsData.AddHashes(settings, dataFileHashes);
            matchResultData.AddHashes(settings, dataFileHashes);
            missionData.AddHashes(settings, dataFileHashes);
            pvpMapData.AddHashes(settings, dataFileHashes);
            triggerCollectionData.AddHashes(settings, dataFileHashes);

            // The JSON must read back as Dictionary<string, List<string>>, the type
            // LoadDataFromHashes deserializes.
            return JsonConvert.SerializeObject(dataFileHashes);
        }

        public void LoadDataFromHashes(string serializedHashData, Action<string, bool, string> callback) {
            if (dataIsLoading) {
                throw new Exception("Data is already loading!");
            }

            dataIsLoading = true;
            Logger.Log("Loading from hashes: " + serializedHashData, GameLoggerLevel.DATA_PROVIDER);
            completeCallback = callback;

            currentDataCompleteCount = 0;

            // Every provider gets the same map and picks out its own entries.
            Dictionary<string, List<string>> hashes = JsonConvert.DeserializeObject<Dictionary<string, List<string>>>(serializedHashData);

            // Provider answers come back in whatever order the providers finish, not in the order
            // they were started.
            componentData.LoadFromHashes(hashes, (ok, status) => {CheckCompleteStatus("componentData", ok, status);});
            componentEffectData.LoadFromHashes(hashes, (ok, status) => {CheckCompleteStatus("componentEffectData", ok, status);});
            lootData.LoadFromHashes(hashes, (ok, status) => {CheckCompleteStatus("lootData", ok, status);});
            unitData.LoadFromHashes(hashes, (ok, status) => {CheckCompleteStatus("unitData", ok, status);});
            attachmentData.LoadFromHashes(hashes, (ok, status) => {CheckCompleteStatus("attachmentData", ok, status);});
            combatTableData.LoadFromHashes(hashes, (ok, status) => {CheckCompleteStatus("combatTableData", ok, status);});
            movementCostData.LoadFromHashes(hashes, (ok, status) => {CheckCompleteStatus("movementCostData", ok, status);});
            terrainData.LoadFromHashes(hashes, (ok, status) => {CheckCompleteStatus("terrainData", ok, status);});
            mapData.LoadFromHashes(hashes, (ok, status) => {CheckCompleteStatus("mapData", ok, status);});
            missionObjectiveData.LoadFromHashes(hashes, (ok, status) => {CheckCompleteStatus("missionObjectiveData", ok, status);});
            matchSettingsData.LoadFromHashes(hashes, (ok, status) => {CheckCompleteStatus("matchSettingsData", ok, status);});
            matchResultData.LoadFromHashes(hashes, (ok, status) => {CheckCompleteStatus("matchResultData", ok, status);});
            missionData.LoadFromHashes(hashes, (ok, status) => {CheckCompleteStatus("missionData", ok, status);});
            pvpMapData.LoadFromHashes(hashes, (ok, status) => {CheckCompleteStatus("pvpMapData", ok, status);});
            triggerCollectionData.LoadFromHashes(hashes, (ok, status) => {CheckCompleteStatus("triggerCollectionData", ok, status);});
        }

        /// <summary>
        /// Builds a new dictionary on each call, with the value "1" for all three keys.
        /// </summary>
        public Dictionary<string, string> GetMatchDataVersions() {
            return new Dictionary<string, string>{
                {"match_settings_version", 1.ToString()},
                {"match_state_version", 1.ToString()},
                {"turn_actions_version", 1.ToString()}
            };
        }

        /// <summary>
        /// Failures are logged and still counted, and the final callback reports the first failure
        /// once every provider has answered.
        /// </summary>
        private void CheckCompleteStatus(string dataName, bool ok, string status) {
            if (ok) {
                Logger.Log("'" + dataName + "' Match Data Complete.", GameLoggerLevel.DATA_PROVIDER);
            } else {
                Logger.Error("Error loading '" + dataName + "': " + status);
                // Keeps the first failure; for example, if lootData fails and then mapData fails,
                // only the lootData message reaches the caller.
                if (loadError == null) {
                    loadError = "Error loading '" + dataName + "': " + status;
                }
            }

            // Failures are counted as well, so one failed provider does not stop the load from
            // finishing.
            currentDataCompleteCount ++;

            // For example, after fourteen answers the count is 14 and nothing happens; the
            // fifteenth makes it 15 and the completion steps run.
            if (currentDataCompleteCount >= TOTAL_DATA_COUNT) {
                // The effect cache is refreshed and maps and units are checked only after all
                // fifteen sets have loaded, since they depend on each other.
                componentEffectFactory.UpdateCache();
                // Verification runs even when loadError is set, since this block does not check
                // for failures.
                pvpMapData.Verify();
                unitData.Verify();
                // Cleared before the caller is told, so the callback itself may start a new load
                // without hitting the "already loading" throw.
                dataIsLoading = false;
                // The error is copied out and the field cleared before the callback, so a load
                // started from inside the callback begins with no error.
                string error = loadError;
                loadError = null;
                Logger.Log("All match data downloaded", GameLoggerLevel.DATA_PROVIDER);

                if (completeCallback != null) {
                    // If only terrainData failed with "timeout", the caller gets
                    // ("all-match-data", false, "Error loading 'terrainData': timeout"); if all
                    // fifteen succeed, it gets ("all-match-data", true, "ok").
                    completeCallback("all-match-data", error == null, error ?? "ok");
                }
            }
        }
    }
}
