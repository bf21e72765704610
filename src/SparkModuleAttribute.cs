/*
 * Marker attribute with no members, placed on the blackboard expert classes.
 */
namespace RalveZa {
	public class SparkModuleAttribute : System.Attribute {
		public SparkModuleAttribute() {
		}
	}
}
