/*
 * One tile mapping made of an index array, a prefab name, a rotation and a symmetry flag.
 */
namespace RalveZa {
	public class TerrainTypeMappingVO {
		public int[] mMapping;
		public string mPrefabName;
		public int mRotation;
		public bool mRotationSymmetry;
	}
}
