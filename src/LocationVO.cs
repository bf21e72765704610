/*
 * Base record for a positioned map element, where owner is -1 unless a value is assigned.
 */
namespace RalveZa {
	public class LocationVO {
		public int uid;
		public string id;

		public int x;
		public int y;

		public int owner = -1;

		public LocationVO() {
		}

		public override string ToString ()
		{
			return string.Format("[LocationVO x={0}, y={1}]", x, y);
		}
	}
}
