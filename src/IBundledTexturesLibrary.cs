using System;
using UnityEngine;

namespace RalveZa
{
	/**
	 * <summary>A service for accessing bundled textures is not garbage collected.</summary>
	 */
	public interface IBundledTexturesLibrary
	{
		/// <summary>
		/// Call Init and wait for its callback before loading any textures.
		/// </summary>
		void Init(Action completeCallback);
		/// <summary>
		/// Loading is asynchronous, and the texture is delivered through the callback.
		/// </summary>
		void LoadGenericTexture(string id, Action<Texture2D> onLoadCallback);
		void LoadMapTexture(string mapId, Action<Texture2D> onLoadCallback);
		void LoadUnitTexture(string unitId, Action<Texture2D> onLoadCallback);
	}
}
