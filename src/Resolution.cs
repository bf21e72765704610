/*
 * Keeps a static registry of named screen resolutions. Setting id adds the instance to a lookup by
 * name. getByResolution scans allResolutions for the first entry whose width and height match
 * exactly, and currentResolution looks up the screen's current size and caches the match.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RalveZa
{
	public class Resolution
	{
		private static Resolution _currentResolution;

        public Resolution()
        {
        }

        static Dictionary<string, Resolution> idDict = new Dictionary<string, Resolution>();
		static List<Resolution> _allResolutions = new List<Resolution>();

        string _id;
		public string id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
				// Dictionary.Add throws ArgumentException when the id is already registered.
				// Setting a new id on the same instance adds a second key and leaves the old one
				// in place.
				idDict.Add(value, this);
			}
		}

		Vector2 _resolution;
		public Vector2 resolution
        {
			get
			{
				return _resolution;
			}
			set
			{
				_resolution = value;
			}
		}

		public float getWidth(Orientation orientation)
		{
			// With a resolution of (1920, 1080) and a non-HORIZONTAL orientation, getWidth gives
			// 1080 and getHeight gives 1920.
			return orientation == Orientation.HORIZONTAL ? _resolution.x : _resolution.y;
		}

		public float getHeight(Orientation orientation)
		{
			return orientation == Orientation.HORIZONTAL ? _resolution.y : _resolution.x;
		}

		public static Resolution getById(string id)
		{
			Resolution resolution = null;
			idDict.TryGetValue(id, out resolution);
			return resolution;
		}

		public static Resolution getByResolution(Vector2 resolution)
		{
			return getByResolution<Vector2>(resolution);
		}

		public static Resolution getByResolution(UnityEngine.Resolution resolution)
		{
			return getByResolution<UnityEngine.Resolution>(resolution);
		}

		static Resolution getByResolution<T>(T resolution)
		{
			// Width and height come from whichever of the two supported types is passed. Any other
			// type yields 0, and the method then returns null.
			float width = resolution is Vector2 ? ((Vector2)(object)resolution).x : resolution is UnityEngine.Resolution ? ((UnityEngine.Resolution)(object)resolution).width : 0;
			float height = resolution is Vector2 ? ((Vector2)(object)resolution).y : resolution is UnityEngine.Resolution ? ((UnityEngine.Resolution)(object)resolution).height : 0;

			if (width == 0 || height == 0)
			{
				return null;
			}

			Resolution resolutionFound = null;
			foreach (Resolution r in _allResolutions)
			{
				if (r.resolution.x == width && r.resolution.y == height)
				{
					resolutionFound = r;
					break;
				}
			}

			return resolutionFound;
		}

		public static Resolution currentResolution
		{
			get
			{
				// A null result is not cached, so the lookup runs again on each get until a match
				// is found.
				if (_currentResolution == null)
				{
					_currentResolution = getByResolution(Screen.currentResolution);
				}

				return _currentResolution;
			}
		}

		public static List<Resolution> allResolutions
		{
			get
			{
				// Returns the live list, so entries added to it become visible to getByResolution.
				return _allResolutions;
			}
		}
	}

}
