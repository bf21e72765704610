using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Swaps the UI's reference atlases for the atlases of the ui_atlas bundles. The widgets are
	/// built against a reference atlas of the same name as the bundle; once the bundle has loaded,
	/// each reference atlas takes the bundle atlas's sprites, so every sprite that uses it (now or
	/// later) draws from the bundled atlas, and sprites pointing straight at an older copy are
	/// moved to the bundled one.
	/// </summary>
	public class AtlasReplacementService : IAtlasReplacementService
	{
		[Inject]
		public IBundleService bundleService { get; set; }

		public void ReplaceAtlas(string referenceAltasId)
		{
			if (string.IsNullOrEmpty(referenceAltasId))
			{
				return;
			}

			bundleService.LoadBundle<UIAtlasBundle>(referenceAltasId, OnAtlasBundleLoaded, OnAtlasBundleFailed);
		}

		/// <summary>
		/// Replaces every atlas that the bundle manifest lists as a ui_atlas.
		/// </summary>
		public void ReplaceAllAtlases()
		{
			string[] atlasIds = bundleService.FindAllBundleNamesOfType<UIAtlasBundle>();
			if (atlasIds == null)
			{
				Logger.Log("AtlasReplacementService: no atlases to replace.", GameLoggerLevel.UI_ATLAS);
				return;
			}

			foreach (string atlasId in atlasIds)
			{
				ReplaceAtlas(atlasId);
			}
		}

		private void OnAtlasBundleLoaded(string atlasId, UIAtlasBundle bundle)
		{
			if (bundle == null || bundle.atlas == null)
			{
				Logger.Error("AtlasReplacementService: bundle '" + atlasId + "' holds no atlas.");
				return;
			}

			UIAtlas replacement = bundle.atlas;

			int referenceCount = 0;
			foreach (UIAtlas reference in Resources.FindObjectsOfTypeAll<UIAtlas>())
			{
				if (reference != replacement && reference.name == atlasId)
				{
					reference.spriteList = replacement.spriteList;
					referenceCount++;
				}
			}

			int spriteCount = 0;
			foreach (UISprite sprite in Resources.FindObjectsOfTypeAll<UISprite>())
			{
				if (sprite.atlas != null && sprite.atlas != replacement && sprite.atlas.name == atlasId)
				{
					sprite.atlas = replacement;
					spriteCount++;
				}
			}

			Logger.Log(string.Format("AtlasReplacementService: replaced atlas '{0}' ({1} references, {2} sprites).", atlasId, referenceCount, spriteCount), GameLoggerLevel.UI_ATLAS);
		}

		private void OnAtlasBundleFailed(string atlasId)
		{
			Logger.Error("AtlasReplacementService: could not load atlas bundle '" + atlasId + "'.");
		}
	}
}
