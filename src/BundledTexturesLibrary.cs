using System;
using System.Collections.Generic;
using RalveZa.BundlePipeline;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Loads the generic, map and unit textures from their bundles and keeps each one once
	/// loaded, so it is neither garbage collected nor loaded twice. Requests for a texture whose
	/// bundle is still loading wait for that load. Requests made before Init has completed are
	/// held until then. A texture whose bundle cannot be loaded is logged and never delivered.
	/// </summary>
	public class BundledTexturesLibrary : IBundledTexturesLibrary
	{
		[Inject]
		public IBundleService bundleService { get; set; }

		[Inject]
		public BundleServiceReadySignal bundleServiceReadySignal { get; set; }

		private bool ready;
		private readonly List<Action> requestsBeforeReady = new List<Action>();

		/// <summary>
		/// Loaded textures and waiting callbacks, keyed by bundle asset type and then by id.
		/// </summary>
		private readonly Dictionary<Type, Dictionary<string, Texture2D>> textures = new Dictionary<Type, Dictionary<string, Texture2D>>();
		private readonly Dictionary<Type, Dictionary<string, List<Action<Texture2D>>>> waiting = new Dictionary<Type, Dictionary<string, List<Action<Texture2D>>>>();

		/// <summary>
		/// Completes once the bundle service has its manifest.
		/// </summary>
		public void Init(Action completeCallback)
		{
			if (bundleService.isReady)
			{
				OnReady(completeCallback);
			}
			else
			{
				bundleServiceReadySignal.AddOnce(() => OnReady(completeCallback));
			}
		}

		public void LoadGenericTexture(string id, Action<Texture2D> onLoadCallback)
		{
			Load<GenericTextureBundle>(id, onLoadCallback);
		}

		public void LoadMapTexture(string mapId, Action<Texture2D> onLoadCallback)
		{
			Load<MapTextureBundle>(mapId, onLoadCallback);
		}

		public void LoadUnitTexture(string unitId, Action<Texture2D> onLoadCallback)
		{
			Load<UnitTextureBundle>(unitId, onLoadCallback);
		}

		private void OnReady(Action completeCallback)
		{
			ready = true;

			List<Action> held = new List<Action>(requestsBeforeReady);
			requestsBeforeReady.Clear();
			foreach (Action request in held)
			{
				request();
			}

			if (completeCallback != null)
			{
				completeCallback();
			}
		}

		private void Load<T>(string id, Action<Texture2D> onLoadCallback) where T : AbstractTextureBundle
		{
			if (string.IsNullOrEmpty(id))
			{
				Logger.Error("BundledTexturesLibrary: no texture id given for " + typeof(T).Name);
				return;
			}

			if (!ready)
			{
				requestsBeforeReady.Add(() => Load<T>(id, onLoadCallback));
				return;
			}

			Texture2D texture;
			if (GetTable(textures, typeof(T)).TryGetValue(id, out texture) && texture != null)
			{
				if (onLoadCallback != null)
				{
					onLoadCallback(texture);
				}
				return;
			}

			Dictionary<string, List<Action<Texture2D>>> waitingOfType = GetTable(waiting, typeof(T));
			List<Action<Texture2D>> callbacks;
			if (waitingOfType.TryGetValue(id, out callbacks))
			{
				// The bundle is already loading; this request is served with it.
				callbacks.Add(onLoadCallback);
				return;
			}

			callbacks = new List<Action<Texture2D>> { onLoadCallback };
			waitingOfType.Add(id, callbacks);

			bundleService.LoadBundle<T>(id, OnTextureBundleLoaded, OnTextureBundleFailed<T>);
		}

		private void OnTextureBundleLoaded<T>(string id, T bundle) where T : AbstractTextureBundle
		{
			Texture2D texture = bundle != null ? bundle.texture : null;
			if (texture != null)
			{
				GetTable(textures, typeof(T))[id] = texture;
			}
			else
			{
				Logger.Error("BundledTexturesLibrary: bundle '" + id + "' holds no texture.");
			}

			foreach (Action<Texture2D> callback in TakeWaiting(typeof(T), id))
			{
				if (callback != null && texture != null)
				{
					callback(texture);
				}
			}
		}

		private void OnTextureBundleFailed<T>(string id)
		{
			Logger.Error("BundledTexturesLibrary: could not load " + typeof(T).Name + " '" + id + "'.");
			TakeWaiting(typeof(T), id);
		}

		private List<Action<Texture2D>> TakeWaiting(Type bundleType, string id)
		{
			Dictionary<string, List<Action<Texture2D>>> waitingOfType = GetTable(waiting, bundleType);
			List<Action<Texture2D>> callbacks;
			if (!waitingOfType.TryGetValue(id, out callbacks))
			{
				return new List<Action<Texture2D>>();
			}
			waitingOfType.Remove(id);
			return callbacks;
		}

		private static Dictionary<string, V> GetTable<V>(Dictionary<Type, Dictionary<string, V>> tables, Type bundleType)
		{
			Dictionary<string, V> table;
			if (!tables.TryGetValue(bundleType, out table))
			{
				table = new Dictionary<string, V>();
				tables.Add(bundleType, table);
			}
			return table;
		}
	}
}
