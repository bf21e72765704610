/*
 * A plain x, y integer pair that converts to a Point2.
 */
using Newtonsoft.Json;
using RalveZa;

namespace RalveZa {
	public class Point2VO {
		
		public int x;
		public int y;

		public Point2VO() {}

		public Point2 ToPoint2() {
			return new Point2(x, y);
		}
	}
}
