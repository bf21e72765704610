// A plain stand-in of the game's server: it answers the client's request methods (shared/gaps/jobs.md
// section 3) from a small store of its own and serves the design data from the repository's files.
// It listens on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace RalveZa.StandIn
{
	/// <summary>
	/// Listens on http://127.0.0.1:&lt;port&gt;/. A POST to /&lt;method&gt; is a client request (form
	/// fields txn, version, reflect, data); a GET of /static/&lt;path&gt; returns
	/// Assets/StreamingAssets/&lt;path&gt;.
	/// Each instance keeps its store across Start and Stop, and can be started again.
	/// </summary>
	public class GameServer
	{
		private delegate NetworkResponseVO Handler(ServerRequest request, ServerPlayer player);

		/// <summary>
		/// A method whose route needs a session answers invalid_session without a player.
		/// </summary>
		private class Route
		{
			public bool needsSession;
			public Handler handle;
		}

		private readonly object gate = new object();
		private readonly Dictionary<string, Route> routes = new Dictionary<string, Route>();
		private HttpListener listener;
		private Thread loop;
		private ServerStore store;
		private DesignData designData;

		/// <summary>
		/// The folder holding RalveZa.sln; found by walking up when not set before Start.
		/// </summary>
		public string RepositoryRoot { get; set; }

		/// <summary>
		/// When set, a request whose session_data names an older app_version (the app manifests, the
		/// notification poll) answers app_update_required: the client's force update.
		/// </summary>
		public Version RequiredAppVersion { get; set; }

		/// <summary>
		/// The port in use after Start, 0 before.
		/// </summary>
		public int Port { get; private set; }

		/// <summary>
		/// The value for the client's server.url: every request method is appended to it.
		/// </summary>
		public string Url
		{
			get { return "http://127.0.0.1:" + Port + "/"; }
		}

		public bool IsRunning
		{
			get { return listener != null && listener.IsListening; }
		}

		public static int Main(string[] args)
		{
			int port;
			if (args.Length < 1 || !int.TryParse(args[0], out port) || port < 0 || port > 65535)
			{
				Console.Error.WriteLine("usage: GameServer <port> [repository root] [--app-version-required VERSION]");
				return 2;
			}

			GameServer server = new GameServer();
			int required = Array.IndexOf(args, "--app-version-required");
			if (required > 0 && required + 1 < args.Length)
			{
				server.RequiredAppVersion = Version.Parse(args[required + 1]);
				args = args[..required];
			}
			if (args.Length > 1)
			{
				server.RepositoryRoot = Path.GetFullPath(args[1]);
			}

			// Ctrl-C or a TERM signal stops the server and ends the program.
			ManualResetEvent stopped = new ManualResetEvent(false);
			Action<PosixSignalContext> stop = context =>
			{
				context.Cancel = true;
				stopped.Set();
			};
			using PosixSignalRegistration interrupt = PosixSignalRegistration.Create(PosixSignal.SIGINT, stop);
			using PosixSignalRegistration terminate = PosixSignalRegistration.Create(PosixSignal.SIGTERM, stop);
			// A USR1 signal stops listening, keeping the store (the client goes offline); the next one listens again.
			using PosixSignalRegistration toggle = PosixSignalRegistration.Create((PosixSignal)10, context =>
			{
				context.Cancel = true;
				if (server.IsRunning)
				{
					server.Stop();
				}
				else
				{
					server.Start(port);
				}
				Console.WriteLine("GameServer: " + (server.IsRunning ? "listening again" : "not listening"));
			});

			server.Start(port);
			Console.WriteLine("GameServer: listening on " + server.Url + " (data from " + server.RepositoryRoot + "/Assets/StreamingAssets)");
			stopped.WaitOne();
			server.Stop();
			Console.WriteLine("GameServer: stopped");
			return 0;
		}

		public GameServer()
		{
			Map("login", false, (request, player) => LoginHandler().Login(request, player));
			Map("getitem", false, (request, player) => ItemHandler().GetItem(request, player));
			Map("createitem", true, (request, player) => ItemHandler().CreateItem(request, player));
			Map("updateitem", true, (request, player) => ItemHandler().UpdateItem(request, player));
			Map("deleteitem", true, (request, player) => ItemHandler().DeleteItem(request, player));
			Map("activateitem", true, (request, player) => ItemHandler().ActivateItem(request, player));
			Map("getmatch", true, (request, player) => new PracticeHandler(store, designData).GetMatch(request, player));
			Map("creatematch", true, (request, player) => new PracticeHandler(store, designData).CreateMatch(request, player));
			Map("updatematch", true, (request, player) => new MatchHandler(store).UpdateMatch(request, player));
			Map("completematch", true, (request, player) => new MatchHandler(store).CompleteMatch(request, player));
			Map("deletematch", true, (request, player) => new MatchHandler(store).DeleteMatch(request, player));
			Map("entermatchmaker", true, (request, player) => new MatchHandler(store).EnterMatchmaker(request, player));
			Map("getplayerprofile", true, (request, player) => new SocialHandler(store).GetPlayerProfile(request, player));
			Map("getleaderboard", true, (request, player) => new SocialHandler(store).GetLeaderboard(request, player));
			Map("getfriends", true, (request, player) => new SocialHandler(store).GetFriends(request, player));
			Map("pns", true, (request, player) => new SocialHandler(store).SendPushNotification(request, player));
			Map("getproductentry", true, (request, player) => ShopHandler().GetProductEntry(request, player));
			Map("purchase", true, (request, player) => ShopHandler().Purchase(request, player));
			Map("gacha", true, (request, player) => ShopHandler().Gacha(request, player));
			Map("upgrade", true, (request, player) => ShopHandler().Upgrade(request, player));
			Map("fusionstart", true, (request, player) => ShopHandler().FusionStart(request, player));
			Map("fusioncomplete", true, (request, player) => ShopHandler().FusionComplete(request, player));
			Map("grantxp", true, (request, player) => ProgressHandler().GrantXP(request, player));
			Map("trackevent", true, (request, player) => ProgressHandler().TrackEvent(request, player));
			Map("quest", true, (request, player) => ProgressHandler().Quest(request, player));
			Map("claimachievement", true, (request, player) => ProgressHandler().ClaimAchievement(request, player));
			Map("registerdevice", true, (request, player) => RegisterDevice(request, player));
			Map("ping", false, (request, player) => new PingResponseVO());
			Map("analytics", false, (request, player) => new SendAnalyticsResponseVO());
			Map("cs", true, (request, player) => CustomerSupport(request, player));
			Map("log", false, (request, player) => new ClientLogResponseVO());
		}

		/// <summary>
		/// Port 0 takes a free port. Throws when the port cannot be had.
		/// </summary>
		public void Start(int port)
		{
			lock (gate)
			{
				if (IsRunning)
				{
					throw new InvalidOperationException("GameServer already listening on " + Url);
				}

				if (string.IsNullOrEmpty(RepositoryRoot))
				{
					RepositoryRoot = DesignData.FindRepositoryRoot();
				}
				if (designData == null)
				{
					designData = new DesignData(RepositoryRoot);
				}
				if (store == null)
				{
					store = new ServerStore(designData);
				}

				HttpListener started = null;
				for (int attempt = 0; started == null; attempt++)
				{
					int tried = port != 0 ? port : FreePort();
					HttpListener candidate = new HttpListener();
					candidate.Prefixes.Add("http://127.0.0.1:" + tried + "/");
					try
					{
						candidate.Start();
						started = candidate;
						Port = tried;
					}
					catch (HttpListenerException)
					{
						candidate.Close();
						if (port != 0 || attempt >= 5)
						{
							throw;
						}
					}
				}

				listener = started;
				loop = new Thread(() => Serve(started));
				loop.IsBackground = true;
				loop.Name = "GameServer";
				loop.Start();
			}
		}

		public void Stop()
		{
			HttpListener stopping;
			Thread serving;
			lock (gate)
			{
				stopping = listener;
				serving = loop;
				listener = null;
				loop = null;
			}

			if (stopping == null)
			{
				return;
			}

			stopping.Close();
			if (serving != null && serving != Thread.CurrentThread)
			{
				serving.Join(5000);
			}
		}

		/// <summary>
		/// Answers one request method. A token that names no session answers invalid_session
		/// (except for the methods that send it only when available); so does a missing token where
		/// the method needs one.
		/// </summary>
		public string HandleRequest(string method, string body)
		{
			ServerRequest request = ServerRequest.Parse(method, body);
			NetworkResponseVO response;
			Route route;
			lock (store)
			{
				ServerPlayer player = string.IsNullOrEmpty(request.sessionToken) ? null : store.PlayerByToken(request.sessionToken);
				bool whenAvailable = method == "analytics" || method == "log";
				string appVersion;
				if (RequiredAppVersion != null && request.Dictionary("session_data").TryGetValue("app_version", out appVersion) && Version.Parse(appVersion) < RequiredAppVersion)
				{
					response = ServerRequest.Fail(new PingResponseVO(), "app_update_required", "App version " + appVersion + " is older than " + RequiredAppVersion);
				}
				else if (!routes.TryGetValue(method, out route))
				{
					response = ServerRequest.Fail(new PingResponseVO(), "unknown_method", "No such method: " + method);
				}
				else if (player == null && !whenAvailable && (route.needsSession || !string.IsNullOrEmpty(request.sessionToken)))
				{
					response = ServerRequest.Fail(new PingResponseVO(), "invalid_session", "Invalid session");
				}
				else
				{
					response = route.handle(request, player);
				}
			}

			response.request = method;
			response.txn = request.txn;
			response.reflect = request.reflect;
			if (response.ack == null)
			{
				response.ack = NetworkResponseVO.SUCCESS;
			}
			return JsonConvert.SerializeObject(response, VoContractResolver.Settings);
		}

		#region Private
		private void Map(string method, bool needsSession, Handler handle)
		{
			routes[method] = new Route() { needsSession = needsSession, handle = handle };
		}

		private LoginHandler LoginHandler()
		{
			return new LoginHandler(store);
		}

		private ItemHandler ItemHandler()
		{
			return new ItemHandler(store, Url);
		}

		private ShopHandler ShopHandler()
		{
			return new ShopHandler(store, designData);
		}

		private ProgressHandler ProgressHandler()
		{
			return new ProgressHandler(store, designData);
		}

		private static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		private void Serve(HttpListener serving)
		{
			while (serving.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = serving.GetContext();
				}
				catch (Exception)
				{
					// Close ends GetContext with an exception: the loop is over.
					return;
				}

				ThreadPool.QueueUserWorkItem(_ => Answer(context));
			}
		}

		private void Answer(HttpListenerContext context)
		{
			try
			{
				string path = context.Request.Url.AbsolutePath;
				if (context.Request.HttpMethod == "POST")
				{
					string body;
					using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
					{
						body = reader.ReadToEnd();
					}
					Write(context, 200, "application/json", Encoding.UTF8.GetBytes(HandleRequest(path.Trim('/'), body)));
				}
				else if (path.StartsWith("/static/"))
				{
					byte[] file = designData.ReadStatic(Uri.UnescapeDataString(path.Substring("/static/".Length)));
					if (file == null)
					{
						Write(context, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
					}
					else
					{
						Write(context, 200, DesignData.ContentType(path), file);
					}
				}
				else
				{
					Write(context, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("GameServer: " + e);
				try
				{
					Write(context, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
				}
				catch (Exception)
				{
					// The client is gone.
				}
			}
		}

		private static void Write(HttpListenerContext context, int status, string contentType, byte[] body)
		{
			context.Response.StatusCode = status;
			context.Response.ContentType = contentType;
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.OutputStream.Close();
		}

		private NetworkResponseVO RegisterDevice(ServerRequest request, ServerPlayer player)
		{
			string token = request.String("device_token");
			if (string.IsNullOrEmpty(token))
			{
				return ServerRequest.Fail(new RegisterDeviceResponseVO(), "missing_device_token", "device_token is required");
			}
			player.devices[request.String("device_platform") ?? string.Empty] = token;
			return new RegisterDeviceResponseVO();
		}

		private NetworkResponseVO CustomerSupport(ServerRequest request, ServerPlayer player)
		{
			if (string.IsNullOrEmpty(request.String("ticket_title")) && string.IsNullOrEmpty(request.String("ticket_details")))
			{
				return ServerRequest.Fail(new SendCustomerSupportResponseVO(), "empty_ticket", "The ticket has no title and no details");
			}
			Console.WriteLine("GameServer: support ticket from " + player.id + ": " + request.String("ticket_title") + " | " + request.String("ticket_details"));
			return new SendCustomerSupportResponseVO();
		}
		#endregion
	}
}
