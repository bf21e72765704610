// Stand-in for Unity's geometry and physics types (Rect, Bounds, Ray, Plane, RaycastHit, Collider, BoxCollider, Physics): real geometry maths; there is no physics world, so raycasts hit nothing.
using System;

namespace UnityEngine
{
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public float xMin
		{
			get { return x; }
		}

		public float yMin
		{
			get { return y; }
		}

		public float xMax
		{
			get { return x + width; }
		}

		public float yMax
		{
			get { return y + height; }
		}

		public Vector2 center
		{
			get { return new Vector2(x + width / 2f, y + height / 2f); }
		}

		public Vector2 size
		{
			get { return new Vector2(width, height); }
		}

		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
		}
	}

	public struct Bounds
	{
		private Vector3 centerValue;
		private Vector3 extentsValue;

		public Bounds(Vector3 center, Vector3 size)
		{
			centerValue = center;
			extentsValue = size * 0.5f;
		}

		public Vector3 center
		{
			get { return centerValue; }
			set { centerValue = value; }
		}

		public Vector3 size
		{
			get { return extentsValue * 2f; }
			set { extentsValue = value * 0.5f; }
		}

		public Vector3 extents
		{
			get { return extentsValue; }
			set { extentsValue = value; }
		}

		public Vector3 min
		{
			get { return centerValue - extentsValue; }
			set { SetMinMax(value, max); }
		}

		public Vector3 max
		{
			get { return centerValue + extentsValue; }
			set { SetMinMax(min, value); }
		}

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			extentsValue = (max - min) * 0.5f;
			centerValue = min + extentsValue;
		}

		public void Encapsulate(Vector3 point)
		{
			SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
		}

		public void Encapsulate(Bounds bounds)
		{
			Encapsulate(bounds.min);
			Encapsulate(bounds.max);
		}

		public bool Contains(Vector3 point)
		{
			Vector3 lo = min;
			Vector3 hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		public override string ToString()
		{
			return "Center: " + centerValue + ", Extents: " + extentsValue;
		}
	}

	public struct Ray
	{
		private Vector3 originValue;
		private Vector3 directionValue;

		public Ray(Vector3 origin, Vector3 direction)
		{
			originValue = origin;
			directionValue = direction.normalized;
		}

		public Vector3 origin
		{
			get { return originValue; }
			set { originValue = value; }
		}

		public Vector3 direction
		{
			get { return directionValue; }
			set { directionValue = value.normalized; }
		}

		public override string ToString()
		{
			return "Origin: " + originValue + ", Dir: " + directionValue;
		}
	}

	public struct Plane
	{
		private Vector3 normalValue;
		private float distanceValue;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			normalValue = inNormal.normalized;
			distanceValue = -Vector3.Dot(normalValue, inPoint);
		}

		public Plane(Vector3 inNormal, float d)
		{
			normalValue = inNormal.normalized;
			distanceValue = d;
		}

		public Vector3 normal
		{
			get { return normalValue; }
		}

		public float distance
		{
			get { return distanceValue; }
		}

		/// <summary>True when the ray meets the plane in front of its origin; enter is the distance along the ray.</summary>
		public bool Raycast(Ray ray, out float enter)
		{
			float along = Vector3.Dot(ray.direction, normalValue);
			float toPlane = -Vector3.Dot(ray.origin, normalValue) - distanceValue;
			if (Math.Abs(along) < 1e-6f)
			{
				enter = 0f;
				return false;
			}
			enter = toPlane / along;
			return enter > 0f;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }

		public float distance { get; internal set; }

		public Transform transform
		{
			get { return collider == null ? null : collider.transform; }
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }

		public Vector3 size { get; set; } = Vector3.one;
	}

	/// <summary>There is no physics world: every cast misses.</summary>
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
		{
			return false;
		}
	}
}
