/*
 * A serializable named color with a guid string, defaulting to white.
 */
using System;
using UnityEngine;

namespace RalveZa
{
	[Serializable]
	public class ColorSwatch
	{
		public string name = string.Empty;
		public string guid = string.Empty;
		public Color color = Color.white;
	}
}
