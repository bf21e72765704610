using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// One capture made by the ScreenBlurService: the cameras it is taken from and the render
	/// texture they draw into. The service alone creates, refreshes and frees it.
	/// </summary>
	public class ScreenBlurLayer : IScreenBlurLayer
	{
		public RenderTexture resultTexture { get; private set; }

		public Camera[] sourceCameras { get; private set; }

		/// <summary>
		/// True while a capture into the layer is under way.
		/// </summary>
		public bool isBlurring { get; set; }

		public ScreenBlurLayer(Camera[] sourceCameras, RenderTexture resultTexture)
		{
			this.sourceCameras = sourceCameras;
			this.resultTexture = resultTexture;
		}
	}
}
