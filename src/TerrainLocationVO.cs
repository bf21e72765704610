/*
 * Terrain placement from map data, carrying asset names, rotations and a playable flag.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public class TerrainLocationVO : LocationVO
	{
		public List<string> assets;
		public List<float> rotations;
		public bool isPlayable;

		public TerrainLocationVO()
		{
		}

		public TerrainStateVO ToStateVO()
		{
			// Copies only id, position and owner, so uid, capture HP, ammo and the unit building
			// state keep their defaults.
			return new TerrainStateVO {
				id = this.id,
				x = this.x,
				y = this.y,
				owner = this.owner
			};
		}

		public override string ToString ()
		{
			return string.Format ("[TerrainLocationVO id={0}, owner={1}, x={2}, y={3}]", id, owner, x, y);
		}
	}
}
