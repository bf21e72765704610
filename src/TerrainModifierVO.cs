namespace RalveZa {
    /// <summary>
    /// Pairs a terrain with an integer modifier applied on that terrain.
    /// </summary>
    public class TerrainModifierVO {

        /// Terrain that the modifier belongs to.
		public string terrain;

        /// Modifier value.
		public int modifier;
    }
}
