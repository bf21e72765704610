/*
 * Keeps matches saved from the editor as named JSON strings, plus the index of the match to load.
 * The whole object is marked serializable so it can be written to the constant data path.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalveZa.Spark.Editor {
    [System.Serializable]
    public class SparkEditorData {

        public const string DATA_FILE_PATH = "Data/Game/sparkData.json";
        
        public List<MatchData> matches;
        public int loadMatchIndex = 0;

        /// <summary>
        /// Creates the list on first use. Saving the same id twice keeps both entries, since
        /// nothing checks for an existing name.
        /// </summary>
        public void SaveNewMatchModel(string id, MatchVO match) {
            if(matches == null)
                matches = new List<MatchData>();

            MatchData matchData = new MatchData(id, JsonConvert.SerializeObject(match));
            matches.Add(matchData);
        }
    }

    [System.Serializable]
    public class MatchData {
        public string matchName;
        public string matchData;

        public MatchData(string matchName, string matchData) {
            this.matchName = matchName;
            this.matchData = matchData;
        }
    }
}
