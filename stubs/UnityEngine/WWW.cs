// Stand-in for Unity's UnityEngine.WWW, WWWForm, Caching and AssetBundle: http(s) through HttpClient on a background task, file:// and plain paths from disk; done on a later frame. A bundle file is a blank placeholder in the prefab text format, which its main asset is built from.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		private static readonly HttpClient client = new HttpClient();

		private readonly string urlValue;
		private readonly int startFrame;
		private readonly CancellationTokenSource cancel = new CancellationTokenSource();
		private volatile bool finished;
		private byte[] bytesValue = new byte[0];
		private string errorValue;
		private Texture2D textureValue;
		private AssetBundle assetBundleValue;

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data, form == null ? null : form.headers)
		{
		}

		public WWW(string url, byte[] postData) : this(url, postData, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			urlValue = url;
			startFrame = Time.frameCount;
			if (url != null && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
			{
				Task.Run(() => Download(url, postData, headers));
			}
			else
			{
				ReadFile(url);
			}
		}

		private async Task Download(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
				}
				if (headers != null)
				{
					foreach (KeyValuePair<string, string> header in headers)
					{
						if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
						{
							request.Content.Headers.Remove(header.Key);
							request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
						}
					}
				}
				using (HttpResponseMessage response = await client.SendAsync(request, cancel.Token).ConfigureAwait(false))
				{
					bytesValue = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
					{
						errorValue = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				errorValue = e is OperationCanceledException ? "Aborted" : e.Message;
			}
			finished = true;
		}

		private void ReadFile(string url)
		{
			string path = url ?? "";
			if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				path = Uri.UnescapeDataString(path.Substring("file://".Length));
			}
			try
			{
				bytesValue = File.ReadAllBytes(path);
			}
			catch (Exception e)
			{
				errorValue = "Couldn't open file " + path + ": " + e.Message;
			}
			finished = true;
		}

		/// <summary>True on a frame after the one that started the request, once the data is in.</summary>
		public bool isDone
		{
			get { return finished && Time.frameCount > startFrame; }
		}

		public float progress
		{
			// Progress is only ever 0 or 1 here. Unity reports fractional progress while the
			// download runs.
			get { return isDone ? 1f : 0f; }
		}

		public string url
		{
			get { return urlValue; }
		}

		public string error
		{
			get { return isDone ? errorValue : null; }
		}

		public byte[] bytes
		{
			get { return isDone ? bytesValue : new byte[0]; }
		}

		public string text
		{
			get
			{
				byte[] data = bytes;
				int start = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, start, data.Length - start);
			}
		}

		public int bytesDownloaded
		{
			get { return bytes.Length; }
		}

		public int size
		{
			get { return bytes.Length; }
		}

		public Texture2D texture
		{
			get
			{
				if (textureValue == null)
				{
					textureValue = Texture2D.Placeholder(urlValue, bytes);
				}
				return textureValue;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (!isDone || errorValue != null)
				{
					return null;
				}
				if (assetBundleValue == null)
				{
					assetBundleValue = new AssetBundle(bytesValue);
					assetBundleValue.name = Path.GetFileName(urlValue ?? "");
				}
				return assetBundleValue;
			}
		}

		public void Dispose()
		{
			cancel.Cancel();
		}

		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
		{
			// The crc is ignored and the url is always fetched again. Unity loads from its cache
			// when the version is already cached, and checks a non-zero crc.
			WWW www = new WWW(url);
			Caching.Remember(url, version);
			return www;
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return LoadFromCacheOrDownload(url, version, 0u);
		}
	}

	public sealed class WWWForm
	{
		private readonly StringBuilder body = new StringBuilder();
		private readonly Dictionary<string, string> headerValues = new Dictionary<string, string>();

		public WWWForm()
		{
			headerValues["Content-Type"] = "application/x-www-form-urlencoded";
		}

		public void AddField(string fieldName, string value)
		{
			if (body.Length > 0)
			{
				body.Append('&');
			}
			body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		public Dictionary<string, string> headers
		{
			get { return headerValues; }
		}

		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(body.ToString()); }
		}
	}

	public static class Caching
	{
		private static readonly HashSet<string> cached = new HashSet<string>();

		internal static void Remember(string url, int version)
		{
			lock (cached)
			{
				cached.Add(version + "|" + url);
			}
		}

		public static bool IsVersionCached(string url, int version)
		{
			lock (cached)
			{
				return cached.Contains(version + "|" + url);
			}
		}
	}

	/// <summary>
	/// A placeholder bundle: its file holds the main asset in the prefab text format, or a line `asset TypeName` for a
	/// blank ScriptableObject main asset (e.g. a shader library).
	/// </summary>
	public sealed class AssetBundle : Object
	{
		private readonly string[] lines;
		private Object main;

		internal AssetBundle(byte[] bytes)
		{
			lines = Encoding.UTF8.GetString(bytes).Split('\n');
		}

		public Object mainAsset
		{
			get
			{
				if (main == null)
				{
					string first = lines.Length > 0 ? lines[0].Trim() : "";
					if (first.StartsWith("asset "))
					{
						main = ScriptableObject.CreateInstance(PrefabFile.FindComponentType(first.Substring(6).Trim()));
					}
					else
					{
						bool wasBuilding = EngineLoop.buildingAsset;
						EngineLoop.buildingAsset = true;
						main = PrefabFile.Build(Path.GetFileNameWithoutExtension(name), lines, name);
						EngineLoop.buildingAsset = wasBuilding;
					}
				}
				return main;
			}
		}

		/// <summary>
		/// This stub does nothing here. Unity's Unload releases the bundle, and with true also the
		/// objects loaded from it.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}
}
