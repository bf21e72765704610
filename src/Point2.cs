/*
 * An integer 2D grid coordinate with direction constants, arithmetic, distances and conversions to
 * Unity vectors. North is (0, -1) and south is (0, 1), so y grows southward. Equality compares
 * both components, and == and != go through it.
 */
using System;
using UnityEngine;

namespace RalveZa
{
	[Serializable]
	public struct Point2
	{
		public static Point2 zero = new Point2(0, 0);
		public static Point2 one = new Point2(1, 1);
		public static Point2 north = new Point2(0, -1);
		public static Point2 south = new Point2(0, 1);
		public static Point2 west = new Point2(-1, 0);
		public static Point2 east = new Point2(1, 0);
		public int x;

		public int y;

		public Point2(int x = 0, int y = 0)
		{
			this.x = x;
			this.y = y;
		}

		public Point2(Vector3 vec)
		{
			// Mathf.RoundToInt rounds halves to the even integer, so 2.5 becomes 2 and 3.5 becomes
			// 4; z is dropped.
			x = Mathf.RoundToInt(vec.x);
			y = Mathf.RoundToInt(vec.y);
		}

		/// <summary>
		/// Returns a unit step along the axis of the larger component, keeping that component's
		/// sign. Example: (3, -5) has |y| &gt; |x|, so the result is (0, -1). (2, 2) with
		/// preferHorizontal gives (1, 0), and (0, 0) gives (0, 0).
		/// </summary>
		public Point2 GetMajorAxis(bool preferHorizontal = true)
		{
			var sx = 0;
			var sy = 0;
			var absX = Mathf.Abs(x);
			var absY = Mathf.Abs(y);
			if (absX > absY || (x == y && preferHorizontal))
			{
				//Prefer horizontal
				if (x != 0)
					sx = x > 0 ? 1 : -1;
			}
			else
			{
				//Prefer vertical
				if (y != 0)
					sy = y > 0 ? 1 : -1;
			}

			return new Point2(sx, sy);
		}

		public static float Distance(Point2 p1, Point2 p2)
		{
			// Euclidean distance: (0, 0) to (3, 4) is 5.
			return Mathf.Sqrt(Mathf.Pow(p1.x - p2.x, 2) + Mathf.Pow(p1.y - p2.y, 2));
		}

		public static int GridDistance(Point2 from, Point2 to)
		{
			// Manhattan distance counted in grid steps: (0, 0) to (3, 4) is 7.
			return Mathf.Abs(to.x - from.x) + Mathf.Abs(to.y - from.y);
		}

		public Vector2 ToVector2()
		{
			return new Vector2(x, y);
		}

		public override string ToString()
		{
			return "[" + x + "," + y + "]";
		}

		public bool Equals(Point2 other)
		{
			return x == other.x && y == other.y;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			return obj is Point2 && Equals((Point2) obj);
		}
		public override int GetHashCode()
		{
			// Example: (1, 2) hashes to 397 ^ 2 = 399.
			return (x * 397) ^ y;
		}


		public static Point2 operator +(Point2 pA, Point2 pB)
		{
			return new Point2(pA.x + pB.x, pA.y + pB.y);
		}

		public static Point2 operator -(Point2 pA, Point2 pB)
		{
			return new Point2(pA.x - pB.x, pA.y - pB.y);
		}

		public static bool operator ==(Point2 pA, Point2 pB)
		{
			return pA.Equals(pB);
		}

		public static bool operator !=(Point2 pA, Point2 pB)
		{
			return !pA.Equals(pB);
		}

		public static implicit operator Vector2(Point2 p)
		{
			return new Vector2(p.x, p.y);
		}
	}
}
