using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Texture helpers.
	/// </summary>
	public static class ImageUtil
	{
		/// <summary>
		/// Resizes the texture in place to newWidth x newHeight, each new pixel blending the four
		/// source pixels around its position. The aspect ratio is not kept.
		/// </summary>
		public static void Bilinear(Texture2D texture, int newWidth, int newHeight)
		{
			int width = texture.width;
			int height = texture.height;
			Color[] source = texture.GetPixels();
			Color[] result = new Color[newWidth * newHeight];

			// Maps the first and last pixels onto each other, so the edges are kept.
			float xRatio = newWidth > 1 ? (float)(width - 1) / (newWidth - 1) : 0f;
			float yRatio = newHeight > 1 ? (float)(height - 1) / (newHeight - 1) : 0f;

			for (int y = 0; y < newHeight; y++)
			{
				float sourceY = y * yRatio;
				int y0 = Mathf.Min((int)sourceY, height - 1);
				int y1 = Mathf.Min(y0 + 1, height - 1);
				float yFraction = sourceY - y0;

				for (int x = 0; x < newWidth; x++)
				{
					float sourceX = x * xRatio;
					int x0 = Mathf.Min((int)sourceX, width - 1);
					int x1 = Mathf.Min(x0 + 1, width - 1);
					float xFraction = sourceX - x0;

					Color bottom = Color.Lerp(source[y0 * width + x0], source[y0 * width + x1], xFraction);
					Color top = Color.Lerp(source[y1 * width + x0], source[y1 * width + x1], xFraction);
					result[y * newWidth + x] = Color.Lerp(bottom, top, yFraction);
				}
			}

			texture.Resize(newWidth, newHeight);
			texture.SetPixels(result);
			texture.Apply();
		}
	}
}
