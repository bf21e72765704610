/*
 * A terrain type name together with its tile mappings.
 */
namespace RalveZa {
	public class TerrainTypeVO {
		public string mType;
		public TerrainTypeMappingVO[] mTileMapping;
	}
}
