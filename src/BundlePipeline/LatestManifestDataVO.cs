/*
 * Plain data holder for the latest manifest's file name, version and int-keyed runtimeQualities
 * strings.
 */
namespace RalveZa.BundlePipeline {
	using System.Collections.Generic;

	public class LatestManifestDataVO {
		public string fileName { get; set; }
		public int manifestVersion { get; set; }
		public Dictionary<int, string> runtimeQualities { get; set; }
	}
}
