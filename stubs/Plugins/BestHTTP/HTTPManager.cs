// Stand-in for BestHTTP's HTTPManager, HTTPProxy and statistics (namespaces BestHTTP, BestHTTP.Statistics): the
// request queue (a few connections per server, higher Priority first), the proxy, and the queue's statistics.
// Requests go through System.Net.Http.HttpClient on background tasks; a hidden MonoBehaviour hands their
// progress and endings to the callbacks in Update, so callbacks only ever run on the frame loop.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using BestHTTP.Statistics;
using UnityEngine;

namespace BestHTTP
{
	public class HTTPProxy
	{
		public HTTPProxy(Uri address)
		{
			Address = address;
		}

		public Uri Address { get; private set; }
	}

	public static class HTTPManager
	{
		private const int MaxConnectionPerServer = 4;
		private static readonly TimeSpan ConnectTimeout = TimeSpan.FromSeconds(20);
		private static readonly TimeSpan RequestTimeout = TimeSpan.FromSeconds(60);

		private static readonly List<HTTPRequest> queued = new List<HTTPRequest>();
		private static readonly List<HTTPRequest> active = new List<HTTPRequest>();
		private static readonly ConcurrentQueue<HTTPRequest> finished = new ConcurrentQueue<HTTPRequest>();
		private static readonly CookieContainer cookies = new CookieContainer();
		private static HttpClient client;
		private static Uri clientProxy;
		private static HTTPManagerDriver driver;

		/// <summary>The proxy every request goes through; null for direct connections.</summary>
		public static HTTPProxy Proxy { get; set; }

		public static GeneralStatistics GetGeneralStatistics(StatisticsQueryFlags queryFlags)
		{
			GeneralStatistics statistics = new GeneralStatistics();
			statistics.QueryFlags = queryFlags;
			if ((queryFlags & StatisticsQueryFlags.Connections) != 0)
			{
				statistics.RequestsInQueue = queued.Count;
				statistics.ActiveConnections = active.Count;
			}
			return statistics;
		}

		internal static void SendRequest(HTTPRequest request)
		{
			EnsureDriver();
			request.State = HTTPRequestStates.Queued;
			queued.Add(request);
			Dispatch();
		}

		/// <summary>One frame: progress, endings with their callbacks, then queued requests onto free connections.</summary>
		internal static void Update()
		{
			foreach (HTTPRequest request in active.ToArray())
			{
				request.ReportProgress();
			}
			HTTPRequest done;
			while (finished.TryDequeue(out done))
			{
				if (!active.Remove(done))
				{
					// Dropped while on the wire (engine reset).
					continue;
				}
				try
				{
					done.Finish();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			Dispatch();
		}

		internal static void DriverDestroyed(HTTPManagerDriver destroyed)
		{
			if (driver != destroyed)
			{
				return;
			}
			// The engine was torn down: requests of that world end without callbacks.
			driver = null;
			foreach (HTTPRequest request in queued)
			{
				request.Drop();
			}
			foreach (HTTPRequest request in active)
			{
				request.Drop();
			}
			queued.Clear();
			active.Clear();
		}

		private static void Dispatch()
		{
			while (queued.Count > 0)
			{
				HTTPRequest next = null;
				foreach (HTTPRequest candidate in queued)
				{
					if (ConnectionsTo(candidate.Uri) < MaxConnectionPerServer && (next == null || candidate.Priority > next.Priority))
					{
						next = candidate;
					}
				}
				if (next == null)
				{
					return;
				}
				queued.Remove(next);
				active.Add(next);
				next.State = HTTPRequestStates.Processing;
				HttpClient http = Client();
				HttpRequestMessage message = BuildMessage(next);
				Task.Run(() => Run(http, message, next));
			}
		}

		private static int ConnectionsTo(Uri uri)
		{
			int count = 0;
			foreach (HTTPRequest request in active)
			{
				if (string.Equals(request.Uri.Host, uri.Host, StringComparison.OrdinalIgnoreCase) && request.Uri.Port == uri.Port)
				{
					count++;
				}
			}
			return count;
		}

		private static HttpRequestMessage BuildMessage(HTTPRequest request)
		{
			HttpRequestMessage message = new HttpRequestMessage(request.MethodType == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get, request.Uri);
			if (request.Form != null)
			{
				ByteArrayContent content = new ByteArrayContent(request.Form.GetData());
				content.Headers.ContentType = MediaTypeHeaderValue.Parse(request.Form.ContentType);
				message.Content = content;
			}
			else if (request.MethodType == HTTPMethods.Post)
			{
				message.Content = new ByteArrayContent(new byte[0]);
			}
			return message;
		}

		/// <summary>On a background task: sends, reads the body with progress, and leaves the ending for the frame loop.</summary>
		private static async Task Run(HttpClient http, HttpRequestMessage message, HTTPRequest request)
		{
			using (CancellationTokenSource timeout = new CancellationTokenSource(RequestTimeout))
			{
				try
				{
					using (message)
					using (HttpResponseMessage reply = await http.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, timeout.Token).ConfigureAwait(false))
					{
						long length = reply.Content.Headers.ContentLength ?? 0;
						int lengthValue = length > int.MaxValue ? int.MaxValue : (int)length;
						MemoryStream body = new MemoryStream();
						using (Stream stream = await reply.Content.ReadAsStreamAsync(timeout.Token).ConfigureAwait(false))
						{
							byte[] buffer = new byte[8192];
							int read;
							while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, timeout.Token).ConfigureAwait(false)) > 0)
							{
								body.Write(buffer, 0, read);
								request.SetDownloadProgress((int)Math.Min(body.Length, int.MaxValue), lengthValue);
							}
						}
						request.finishedResponse = new HTTPResponse((int)reply.StatusCode, reply.ReasonPhrase, body.ToArray());
						request.finishedState = HTTPRequestStates.Finished;
					}
				}
				catch (OperationCanceledException e)
				{
					// The handler's own connect timeout cancels too, without our token.
					request.finishedException = e;
					request.finishedState = timeout.IsCancellationRequested ? HTTPRequestStates.TimedOut : HTTPRequestStates.ConnectionTimedOut;
				}
				catch (Exception e)
				{
					request.finishedException = e;
					request.finishedState = HTTPRequestStates.Error;
				}
			}
			finished.Enqueue(request);
		}

		private static HttpClient Client()
		{
			Uri proxy = Proxy == null ? null : Proxy.Address;
			if (client != null && clientProxy == proxy)
			{
				return client;
			}
			SocketsHttpHandler handler = new SocketsHttpHandler();
			handler.ConnectTimeout = ConnectTimeout;
			handler.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
			handler.CookieContainer = cookies;
			handler.UseCookies = true;
			// Only HTTPManager.Proxy counts; the machine's proxy settings do not.
			handler.UseProxy = proxy != null;
			if (proxy != null)
			{
				handler.Proxy = new WebProxy(proxy);
			}
			client = new HttpClient(handler);
			client.Timeout = Timeout.InfiniteTimeSpan;
			clientProxy = proxy;
			return client;
		}

		private static void EnsureDriver()
		{
			if (driver != null)
			{
				return;
			}
			GameObject host = new GameObject("HTTPManager");
			host.hideFlags = HideFlags.HideInHierarchy;
			UnityEngine.Object.DontDestroyOnLoad(host);
			driver = host.AddComponent<HTTPManagerDriver>();
		}
	}

	/// <summary>Runs HTTPManager.Update once a frame.</summary>
	internal sealed class HTTPManagerDriver : MonoBehaviour
	{
		private void Update()
		{
			HTTPManager.Update();
		}

		private void OnDestroy()
		{
			HTTPManager.DriverDestroyed(this);
		}
	}
}

namespace BestHTTP.Statistics
{
	[Flags]
	public enum StatisticsQueryFlags : byte
	{
		Connections = 0x01,
		All = 0xFF
	}

	public struct GeneralStatistics
	{
		public StatisticsQueryFlags QueryFlags;

		/// <summary>Requests sent but waiting for a free connection.</summary>
		public int RequestsInQueue;

		/// <summary>Requests on the wire.</summary>
		public int ActiveConnections;
	}
}
