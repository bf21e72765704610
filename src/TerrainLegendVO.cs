/*
 * Holds the terrain types, each with its tile mappings.
 */
namespace RalveZa {
	public class TerrainLegendVO {
		public TerrainTypeVO[] mTerrainTypes;
	}
}
