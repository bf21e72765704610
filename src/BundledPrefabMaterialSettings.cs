using System;
using UnityEngine;
using System.Collections.Generic;

namespace RalveZa {
	/// <summary>
	/// Assists with serializing material settings when building bundles.
	/// </summary>
	/// <remarks>
	/// The important values are:
	/// 1) Which shader to use for instances. This is done by name (e.g. "Standard") which will be converted into a runtime reference via the ApplyMaterialSettings extension method.
	/// 2) What queue to put them in. This is specified as an integer, and for custom (-1) does not modify the renderQueue.
	/// 3) A list of property values to set on the material
	/// </remarks>
	public class BundledPrefabMaterialSettings : MonoBehaviour {
		/// <summary>
		/// The numeric values skip 1, so serialized data depends on these exact numbers;
		/// renumbering would change existing assets.
		/// </summary>
		public enum PropType {
			Color = 0,
			Vector = 2,
			Float = 3,
			Range = 4,
			Texture = 5,
			TextureScale = 6,
			TextureOffset = 7,
		}

		[Serializable]
		public class MaterialProperty {
		    public String name;
		    public PropType type;

			//Storage for properties that aren't unitywriting friendly
		    public Color colorValue;
		    public Vector4 vectorValue;
			public float floatValue;
			public Texture textureValue;
		}

		[Serializable]
		public class MaterialSettings {
			public String shaderName;

			public Material material;

			public int customRenderQueue = -1; //-1 : unset

			public List<MaterialProperty> materialProperties;
		}
		
		public List<MaterialSettings> materialSettings;
	}

	public static class BundledPrefabMaterialSettingsExtensions {
		/// <summary>
		/// Assigns shaders by name at runtime, then reapplies render queue and stored property
		/// values to each listed material.
		/// </summary>
		public static void ApplyMaterialSettings(this BundledPrefabMaterialSettings s, IShaderLibraryService shaderLib) {
			foreach(var m in s.materialSettings) {
				var mat = m.material;

				// A missing material is logged and skipped, so the remaining entries are still
				// applied.
				if(mat == null) {
					Logger.Error("Bad material settings on " + s.gameObject.name);
					continue;
				}

				mat.shader = shaderLib.GetShader(m.shaderName);

				// Only positive queues are applied; -1 (unset) and 0 leave the shader's own queue.
				if(m.customRenderQueue > 0) {
					mat.renderQueue = m.customRenderQueue;
				}

				foreach (var prop in m.materialProperties) {
					// Range properties are stored as floats and applied like Float.
					switch(prop.type) {
					case BundledPrefabMaterialSettings.PropType.Color: mat.SetColor(prop.name, prop.colorValue); break;
					case BundledPrefabMaterialSettings.PropType.Float: mat.SetFloat(prop.name, prop.floatValue); break;
					case BundledPrefabMaterialSettings.PropType.Range: mat.SetFloat(prop.name, prop.floatValue); break;
					case BundledPrefabMaterialSettings.PropType.Texture: mat.SetTexture(prop.name, prop.textureValue); break;
					case BundledPrefabMaterialSettings.PropType.TextureOffset: mat.SetTextureOffset(prop.name, prop.vectorValue); break;
					case BundledPrefabMaterialSettings.PropType.TextureScale: mat.SetTextureScale(prop.name, prop.vectorValue); break;
					case BundledPrefabMaterialSettings.PropType.Vector: mat.SetVector(prop.name, prop.vectorValue); break;
					}
				}
			}
		}
	}
}
