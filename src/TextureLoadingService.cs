using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using strange.extensions.promise.impl;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Loads images by their URL. A downloaded image is saved to a file in the device's cache
	/// folder, so Load reads it from disk on later runs and only downloads it the first time.
	/// Textures stay in memory once loaded, and a load already under way is shared by every
	/// caller that asks for the same id. A failed load resolves with null.
	/// </summary>
	public class TextureLoadingService : IResourceLoadingService<Texture>
	{
		public const string CACHE_FOLDER = "textures";

		[Inject]
		public ICoroutineRunner coroutineRunner { get; set; }

		private readonly Dictionary<string, Texture> loadedTextures = new Dictionary<string, Texture>();
		private readonly Dictionary<string, Promise<Texture>> pendingLoads = new Dictionary<string, Promise<Texture>>();

		/// <summary>
		/// From memory, else from the cache file, else downloaded.
		/// </summary>
		public Promise<Texture> Load(string id)
		{
			Promise<Texture> promise;
			if (TryGetStarted(id, out promise))
			{
				return promise;
			}

			promise = StartLoad(id);
			string cachePath = GetCachePath(id);

			if (File.Exists(cachePath))
			{
				coroutineRunner.StartCoroutine(LoadCoroutine(id, "file://" + cachePath, null, promise));
			}
			else
			{
				coroutineRunner.StartCoroutine(LoadCoroutine(id, id, cachePath, promise));
			}

			return promise;
		}

		/// <summary>
		/// Downloads even when a cache file exists, and refreshes that file.
		/// </summary>
		public Promise<Texture> LoadFromURL(string id)
		{
			Promise<Texture> promise;
			if (pendingLoads.TryGetValue(id ?? string.Empty, out promise))
			{
				return promise;
			}

			promise = StartLoad(id);
			coroutineRunner.StartCoroutine(LoadCoroutine(id, id, GetCachePath(id), promise));
			return promise;
		}

		/// <summary>
		/// True with a resolved promise for a texture in memory or an empty id (null texture), or
		/// with the promise of a load under way.
		/// </summary>
		private bool TryGetStarted(string id, out Promise<Texture> promise)
		{
			Texture texture;
			if (string.IsNullOrEmpty(id))
			{
				promise = new Promise<Texture>();
				promise.Dispatch(null);
				return true;
			}
			if (loadedTextures.TryGetValue(id, out texture) && texture != null)
			{
				promise = new Promise<Texture>();
				promise.Dispatch(texture);
				return true;
			}
			return pendingLoads.TryGetValue(id, out promise);
		}

		private Promise<Texture> StartLoad(string id)
		{
			Promise<Texture> promise = new Promise<Texture>();
			if (!string.IsNullOrEmpty(id))
			{
				pendingLoads[id] = promise;
			}
			return promise;
		}

		/// <summary>
		/// Reads url; when saveTo is given, the bytes are written there for later runs.
		/// </summary>
		private IEnumerator LoadCoroutine(string id, string url, string saveTo, Promise<Texture> promise)
		{
			Texture texture = null;

			using (WWW www = new WWW(url))
			{
				yield return www;

				if (!string.IsNullOrEmpty(www.error))
				{
					Logger.Error("TextureLoadingService: failed to load " + url + ": " + www.error);
				}
				else
				{
					texture = www.texture;
					texture.name = id;

					if (saveTo != null)
					{
						SaveToCache(saveTo, www.bytes);
					}
				}
			}

			pendingLoads.Remove(id);
			if (texture != null)
			{
				loadedTextures[id] = texture;
			}
			promise.Dispatch(texture);
		}

		private static void SaveToCache(string path, byte[] bytes)
		{
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllBytes(path, bytes);
			}
			catch (Exception e)
			{
				// Without the file the image is only downloaded again next time.
				Logger.Warn("TextureLoadingService: could not cache " + path + ": " + e.Message);
			}
		}

		/// <summary>
		/// The file name is the MD5 of the id, so any URL maps to a safe, stable name.
		/// </summary>
		private static string GetCachePath(string id)
		{
			StringBuilder name = new StringBuilder();
			using (MD5 md5 = MD5.Create())
			{
				foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(id ?? string.Empty)))
				{
					name.Append(b.ToString("x2"));
				}
			}
			return Path.Combine(Path.Combine(Application.temporaryCachePath, CACHE_FOLDER), name.ToString());
		}
	}
}
