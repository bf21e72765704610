// Stand-in for Unity's rendering types (Texture, Texture2D, RenderTexture, Sprite, Material, Shader, Mesh, Font, renderers, Light, lightmaps, render and quality settings, LayerMask, Graphics): plain value holders, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; } = 2;

		public virtual int height { get; set; } = 2;

		public TextureWrapMode wrapMode { get; set; }

		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		private Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		internal Texture2D() : this(2, 2)
		{
		}

		/// <summary>A blank texture named after its source; a PNG's size is read from its header.</summary>
		internal static Texture2D Placeholder(string name, byte[] data)
		{
			Texture2D texture = new Texture2D();
			texture.name = name ?? "";
			if (data != null && data.Length >= 24 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{
				texture.width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				texture.height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			return texture;
		}

		public Color[] GetPixels()
		{
			if (pixels == null || pixels.Length != width * height)
			{
				pixels = new Color[Math.Max(0, width * height)];
			}
			return (Color[])pixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			pixels = colors == null ? null : (Color[])colors.Clone();
		}

		/// <summary>Writes a block of blockWidth by blockHeight pixels, row by row, with its lower left corner at x, y.</summary>
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			Color[] all = GetPixels();
			for (int row = 0; row < blockHeight; row++)
			{
				for (int column = 0; column < blockWidth; column++)
				{
					all[(y + row) * width + x + column] = colors[row * blockWidth + column];
				}
			}
			pixels = all;
		}

		public void Apply()
		{
		}

		public bool Resize(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = null;
			return true;
		}

		/// <summary>A valid PNG of the texture's size (blank content).</summary>
		public byte[] EncodeToPNG()
		{
			// Pixels set with SetPixels are not written, and a zero size becomes 1; Unity encodes
			// the texture's actual pixels.
			return BlankPng.Encode(Math.Max(1, width), Math.Max(1, height));
		}
	}

	/// <summary>Writes a blank (transparent) RGBA PNG of a given size.</summary>
	internal static class BlankPng
	{
		internal static byte[] Encode(int width, int height)
		{
			System.IO.MemoryStream raw = new System.IO.MemoryStream();
			byte[] row = new byte[1 + width * 4];
			for (int y = 0; y < height; y++)
			{
				raw.Write(row, 0, row.Length);
			}
			System.IO.MemoryStream compressed = new System.IO.MemoryStream();
			using (System.IO.Compression.ZLibStream z = new System.IO.Compression.ZLibStream(compressed, System.IO.Compression.CompressionLevel.Fastest, true))
			{
				raw.Position = 0;
				raw.CopyTo(z);
			}
			System.IO.MemoryStream png = new System.IO.MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			WriteInt(header, 0, width);
			WriteInt(header, 4, height);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", compressed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void WriteInt(byte[] buffer, int offset, int value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		private static uint Crc32(byte[] data)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in data)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
				}
			}
			return ~crc;
		}

		private static void Chunk(System.IO.Stream stream, string type, byte[] data)
		{
			byte[] length = new byte[4];
			WriteInt(length, 0, data.Length);
			stream.Write(length, 0, 4);
			byte[] typeAndData = new byte[4 + data.Length];
			System.Text.Encoding.ASCII.GetBytes(type, 0, 4, typeAndData, 0);
			Array.Copy(data, 0, typeAndData, 4, data.Length);
			stream.Write(typeAndData, 0, typeAndData.Length);
			byte[] crc = new byte[4];
			WriteInt(crc, 0, (int)Crc32(typeAndData));
			stream.Write(crc, 0, 4);
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
		}

		/// <summary>
		/// The format is ignored here; Unity creates the texture in that format.
		/// </summary>
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
		}

		public int depth { get; set; }

		public bool isPowerOfTwo { get; set; }

		public bool generateMips { get; set; }

		public bool Create()
		{
			return true;
		}

		public void Release()
		{
		}

		public void DiscardContents()
		{
		}
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		Depth = 1,
		ARGBHalf = 2,
		Default = 7
	}

	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1
	}

	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1,
		Trilinear = 2
	}

	public class Sprite : Object
	{
	}

	public class Material : Object
	{
		private readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		private readonly HashSet<string> keywords = new HashSet<string>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			if (source != null)
			{
				shader = source.shader;
				name = source.name;
				renderQueue = source.renderQueue;
				foreach (KeyValuePair<string, object> pair in source.properties)
				{
					properties[pair.Key] = pair.Value;
				}
			}
		}

		internal Material()
		{
		}

		internal override Object CloneAsset()
		{
			Material copy = new Material(this);
			copy.name = name + "(Clone)";
			return copy;
		}

		public Shader shader { get; set; }

		public int renderQueue { get; set; } = -1;

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public bool HasProperty(string propertyName)
		{
			// True only for properties set on this material; Unity also answers true for
			// properties its shader declares.
			return properties.ContainsKey(propertyName);
		}

		public void SetColor(string propertyName, Color color)
		{
			properties[propertyName] = color;
		}

		public Color GetColor(string propertyName)
		{
			object value;
			return properties.TryGetValue(propertyName, out value) && value is Color ? (Color)value : Color.white;
		}

		public void SetVector(string propertyName, Vector4 vector)
		{
			properties[propertyName] = vector;
		}

		public void SetFloat(string propertyName, float value)
		{
			properties[propertyName] = value;
		}

		public float GetFloat(string propertyName)
		{
			object value;
			return properties.TryGetValue(propertyName, out value) && value is float ? (float)value : 0f;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			properties[propertyName] = texture;
		}

		public Texture GetTexture(string propertyName)
		{
			object value;
			return properties.TryGetValue(propertyName, out value) ? value as Texture : null;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			properties[propertyName + "_ST_Offset"] = offset;
		}

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			properties[propertyName + "_ST_Scale"] = scale;
		}

		public void EnableKeyword(string keyword)
		{
			keywords.Add(keyword);
		}

		public void DisableKeyword(string keyword)
		{
			keywords.Remove(keyword);
		}
	}

	public class Shader : Object
	{
		private static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
		private static readonly HashSet<string> globalKeywords = new HashSet<string>();

		internal Shader()
		{
		}

		public static Shader Find(string name)
		{
			// Any name gives a new shader here; Unity gives null for a shader it cannot find.
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}

		public static void SetGlobalVector(string propertyName, Vector4 vec)
		{
			globals[propertyName] = vec;
		}

		public static void SetGlobalColor(string propertyName, Color color)
		{
			globals[propertyName] = color;
		}

		public static void SetGlobalFloat(string propertyName, float value)
		{
			globals[propertyName] = value;
		}

		public static void EnableKeyword(string keyword)
		{
			globalKeywords.Add(keyword);
		}

		public static void DisableKeyword(string keyword)
		{
			globalKeywords.Remove(keyword);
		}
	}

	public class Mesh : Object
	{
		private Vector3[] verticesValue = new Vector3[0];

		public Vector3[] vertices
		{
			get { return (Vector3[])verticesValue.Clone(); }
			set { verticesValue = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
		}

		public int vertexCount
		{
			get { return verticesValue.Length; }
		}

		/// <summary>
		/// Unlike vertices, these arrays are stored and returned as given; Unity copies them on get
		/// and set.
		/// </summary>
		public int[] triangles { get; set; } = new int[0];

		public Vector2[] uv { get; set; } = new Vector2[0];

		public Vector3[] normals { get; set; } = new Vector3[0];

		public Vector4[] tangents { get; set; } = new Vector4[0];

		public Color[] colors { get; set; } = new Color[0];

		public void RecalculateNormals()
		{
			Vector3[] result = new Vector3[verticesValue.Length];
			int[] tris = triangles ?? new int[0];
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				Vector3 a = verticesValue[tris[i]];
				Vector3 normal = Vector3.Cross(verticesValue[tris[i + 1]] - a, verticesValue[tris[i + 2]] - a);
				result[tris[i]] += normal;
				result[tris[i + 1]] += normal;
				result[tris[i + 2]] += normal;
			}
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = result[i].normalized;
			}
			normals = result;
		}

		public void UploadMeshData(bool markNoLogerReadable)
		{
		}
	}

	public class Font : Object
	{
	}

	public class Renderer : Component
	{
		private Material[] materials = new Material[0];

		public bool enabled { get; set; } = true;

		public int lightmapIndex { get; set; } = -1;

		public bool castShadows { get; set; } = true;

		public bool receiveShadows { get; set; } = true;

		public Material sharedMaterial
		{
			get { return materials.Length > 0 ? materials[0] : null; }
			set { materials = value == null ? new Material[0] : new[] { value }; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])materials.Clone(); }
			set { materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		/// <summary>The renderer's own copy of its first material (made on first use, as the engine does).</summary>
		public Material material
		{
			get
			{
				if (materials.Length == 0)
				{
					materials = new[] { new Material() };
				}
				else if (!ownsMaterial)
				{
					// The copy keeps the shared material's name; Unity adds " (Instance)" to it.
					materials[0] = new Material(materials[0]);
				}
				ownsMaterial = true;
				return materials[0];
			}
			set
			{
				sharedMaterial = value;
				ownsMaterial = true;
			}
		}

		private bool ownsMaterial;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }

		public void BakeMesh(Mesh mesh)
		{
			if (mesh != null && sharedMesh != null)
			{
				// Copies the shared mesh unchanged; Unity bakes the current skinned pose.
				mesh.vertices = sharedMesh.vertices;
				mesh.triangles = sharedMesh.triangles;
			}
		}
	}

	public class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;

		public float startWidth { get; set; } = 1f;

		public float endWidth { get; set; } = 1f;

		public bool autodestruct { get; set; }
	}

	public class MeshFilter : Component
	{
		private Mesh meshValue;

		public Mesh sharedMesh
		{
			get { return meshValue; }
			set { meshValue = value; }
		}

		public Mesh mesh
		{
			get
			{
				// Returns the shared mesh itself; on first access Unity replaces it with a copy
				// owned by this filter.
				if (meshValue == null)
				{
					meshValue = new Mesh();
				}
				return meshValue;
			}
			set { meshValue = value; }
		}
	}

	public class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;

		public Color color { get; set; } = Color.white;

		public float intensity { get; set; } = 1f;

		public float range { get; set; } = 10f;

		public LightShadows shadows { get; set; }

		public int cullingMask { get; set; } = -1;
	}

	public enum LightType
	{
		Spot = 0,
		Directional = 1,
		Point = 2
	}

	public enum LightShadows
	{
		None = 0,
		Hard = 1,
		Soft = 2
	}

	public sealed class LightmapData
	{
		public Texture2D lightmapFar { get; set; }

		public Texture2D lightmapNear { get; set; }
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }

		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;

		public static Color fogColor { get; set; } = Color.gray;

		public static float fogDensity { get; set; } = 0.01f;

		public static float fogStartDistance { get; set; }

		public static float fogEndDistance { get; set; } = 300f;

		public static Color ambientLight { get; set; } = Color.gray;
	}

	public enum FogMode
	{
		Linear = 1,
		Exponential = 2,
		ExponentialSquared = 3
	}

	public static class QualitySettings
	{
		private static readonly string[] levelNames = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		private static int level = 3;

		public static string[] names
		{
			get { return (string[])levelNames.Clone(); }
		}

		public static void SetQualityLevel(int index)
		{
			level = Mathf.Clamp(index, 0, levelNames.Length - 1);
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			SetQualityLevel(index);
		}
	}

	public struct LayerMask
	{
		private static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		private int mask;

		public int value
		{
			get { return mask; }
			set { mask = value; }
		}

		public static implicit operator int(LayerMask layerMask)
		{
			return layerMask.mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask layerMask = new LayerMask();
			layerMask.mask = intVal;
			return layerMask;
		}

		/// <summary>Layers 0-5 have Unity's built-in names; user layers are named "Layer N" here (no project settings).</summary>
		public static string LayerToName(int layer)
		{
			if (layer >= 0 && layer < layerNames.Length)
			{
				return layerNames[layer];
			}
			return layer >= 0 && layer < 32 ? "Layer " + layer : "";
		}

		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < 32; i++)
			{
				if (LayerToName(i) == layerName && layerName.Length > 0)
				{
					return i;
				}
			}
			return -1;
		}

		public static int GetMask(params string[] layerNames)
		{
			int result = 0;
			foreach (string name in layerNames)
			{
				int layer = NameToLayer(name);
				if (layer >= 0)
				{
					result |= 1 << layer;
				}
			}
			return result;
		}
	}

	public static class Graphics
	{
		/// <summary>
		/// Blit does nothing here, so dest keeps its contents; Unity draws source into dest.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest)
		{
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
		{
		}
	}
}
