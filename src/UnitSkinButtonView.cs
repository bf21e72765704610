using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// A skin button of the unit directory and the garage: the button with the skin's picture and
	/// name. A skin not owned shows its price in the indent; an owned one has no indent.
	/// </summary>
	public class UnitSkinButtonView : DefaultButtonView
	{
		public UITexture skinTexture;

		public bool isOwned;

		private string loadingVisualId;

		/// <summary>
		/// name is a localization key. The picture is loaded by visual id; a later SetUnit wins over
		/// a load still running for an earlier one.
		/// </summary>
		public void SetUnit(string name, string visualId, IBundledTexturesLibrary bundledTextures)
		{
			if (label != null)
			{
				label.SetLabel(name);
			}

			loadingVisualId = visualId;

			if (bundledTextures == null || string.IsNullOrEmpty(visualId))
			{
				return;
			}

			bundledTextures.LoadUnitTexture(visualId, (Texture2D texture) =>
			{
				if (loadingVisualId == visualId && skinTexture != null)
				{
					skinTexture.mainTexture = texture;
				}
			});
		}

		public override void UpdateValues()
		{
			if (isOwned)
			{
				usesIndentInfo = false;
			}

			base.UpdateValues();
		}
	}
}
