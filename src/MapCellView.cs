/*
 * Shows a map's name and loads its texture by id from the bundled texture library; maps without an
 * id are ignored and keep their previous values.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using System;

namespace RalveZa
{
	public class MapCellView : CellView<MapCellInfo>
	{
		public LocalizedLabel mapNameLabel;
		public UITexture mapTexture;
		[NonSerialized]
		public string mapId;

		[Inject]
		public IBundledTexturesLibrary bundledTextureLibrary { get; set; }

		public override void Init(MapCellInfo map)
		{
			if (map == null || string.IsNullOrEmpty(map.id))
			{
				return;
			}

			mapId = map.id;

			// Title
			if (mapNameLabel != null)
			{
				mapNameLabel.SetLabel(map.name);
			}

			// Image
			if (mapTexture != null)
			{
				// Square image used for portrait but not used in landscape layout
				mapTexture.mainTexture = null;
				// The texture was cleared just before, so nothing stale shows until this callback
				// sets the new one.
				bundledTextureLibrary.LoadMapTexture(mapId, tex => { mapTexture.mainTexture = tex; });
			}
		}
	}
}
