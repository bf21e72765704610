/*
 * Data shapes for a runtime manifest: its channel, version, maximum quality and the bundles it
 * lists.
 */
namespace RalveZa.BundlePipeline {
	using System.Collections.Generic;

	public class RuntimeManifest {
		public string channel { get; set; }
		public int version { get; set; }
		public int maxQuality { get; set; }
		public List<RuntimeManifestBundle> assets { get; set; }
	}

	public class RuntimeManifestBundle {
		public string assetType { get; set; }
		public string name { get; set; }
		public string guid { get; set; }
		public uint downloadPriority { get; set; }
		public uint crc { get; set; }

		public override string ToString() {
			// For example, type "Texture", name "Hero" and guid "g1" give "Texture-Hero-g1".
			return string.Format("{0}-{1}-{2}", assetType, name, guid);
		}
	}
}
