namespace RalveZa {

    /// <summary>
    /// Field names mirror the data file keys, which is why they use snake case.
    /// </summary>
    public class TerrainVO : IIdentifiable {
        public string id { get; set; } /*type=string, contents=undefined*/ /*ENDTYPE*/

        public string name; /*type=String, contents=Display name.*/ /*ENDTYPE*/

        public string type; /*type=String, contents=Type, e.g. "building" or "natural"*/ /*ENDTYPE*/

        public string destroyed_tile_id; /*type=String, contents=Tile to revert to when destroyed.*/ /*ENDTYPE*/

        public bool can_load_sea;

        /// <summary>
        /// Exact, case-sensitive match on the type string; any other value counts as natural
        /// terrain.
        /// </summary>
        public bool isABuilding {
            get {
                return this.type == "building";
            }
        }
    }
}
