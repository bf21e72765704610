using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Finds shaders by name for bundled prefabs and materials. The shaders come from the
	/// shader_library bundles of the bundle manifest, loaded once the bundle service is ready and
	/// again when its manifest is reloaded. A name the libraries do not hold can be looked up in
	/// Resources instead.
	/// </summary>
	public class ShaderLibraryService : IShaderLibraryService
	{
		[Inject]
		public IBundleService bundleService { get; set; }

		[Inject]
		public BundleServiceReadySignal bundleServiceReadySignal { get; set; }

		[Inject]
		public BundleManifestReloadedSignal bundleManifestReloadedSignal { get; set; }

		private readonly Dictionary<string, Shader> shadersByName = new Dictionary<string, Shader>();

		[PostConstruct]
		public void PostConstruct()
		{
			bundleServiceReadySignal.AddListener(LoadShaderLibraries);
			bundleManifestReloadedSignal.AddListener(LoadShaderLibraries);

			if (bundleService.isReady)
			{
				LoadShaderLibraries();
			}
		}

		/// <summary>
		/// Searches Resources too when the name is not in the libraries.
		/// </summary>
		public Shader GetShader(string name)
		{
			return GetShader(name, true);
		}

		public Shader GetShader(string name, bool alsoSearchInResources)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}

			Shader shader;
			if (shadersByName.TryGetValue(name, out shader) && shader != null)
			{
				return shader;
			}

			if (alsoSearchInResources)
			{
				shader = Resources.Load<Shader>(name);
				if (shader != null)
				{
					return shader;
				}
			}

			Logger.Error("ShaderLibraryService: shader not found: " + name);
			return null;
		}

		private void LoadShaderLibraries()
		{
			string[] libraryNames = bundleService.FindAllBundleNamesOfType<ShaderLibraryBundle>();
			if (libraryNames == null)
			{
				return;
			}

			foreach (string libraryName in libraryNames)
			{
				bundleService.LoadBundle<ShaderLibraryBundle>(libraryName, OnShaderLibraryLoaded);
			}
		}

		/// <summary>
		/// A later library's shader replaces an earlier one of the same name.
		/// </summary>
		private void OnShaderLibraryLoaded(string libraryName, ShaderLibraryBundle library)
		{
			if (library == null || library.shaders == null)
			{
				Logger.Error("ShaderLibraryService: shader library '" + libraryName + "' holds no shaders.");
				return;
			}

			foreach (Shader shader in library.shaders)
			{
				if (shader != null)
				{
					shadersByName[shader.name] = shader;
				}
			}

			Logger.Log("ShaderLibraryService: loaded " + library.shaders.Count + " shaders from " + libraryName, GameLoggerLevel.BUNDLES);
		}
	}
}
