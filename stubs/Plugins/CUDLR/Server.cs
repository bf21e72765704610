// Plain stand-in for CUDLR's Server component (namespace CUDLR): a small text console on 127.0.0.1 only, at the port Server.Port names (default 55055). Each line typed to it runs the [Command] method of its first word with the other words as its string[] argument, on the main thread (handed to this component's Update) unless the command says otherwise, and answers with what the command logged or returned, then a "> " prompt. Listening stops OnDestroy.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

namespace CUDLR
{
	public class Server : MonoBehaviour
	{
		private const string Prompt = "> ";

		/// <summary>The loopback port the next Server listens on; 0 takes any free port (see BoundPort).</summary>
		public static int Port = 55055;

		private readonly ConcurrentQueue<PendingCommand> mainThreadCommands = new ConcurrentQueue<PendingCommand>();
		private readonly List<TcpClient> clients = new List<TcpClient>();
		private readonly ManualResetEvent stopped = new ManualResetEvent(false);
		private TcpListener listener;

		/// <summary>The port this Server listens on; 0 when it is not listening.</summary>
		public int BoundPort { get; private set; }

		private void Awake()
		{
			try
			{
				listener = new TcpListener(IPAddress.Loopback, Port);
				listener.Start();
			}
			catch (SocketException e)
			{
				Debug.LogError("CUDLR: cannot listen on 127.0.0.1:" + Port + ": " + e.Message);
				listener = null;
				return;
			}
			BoundPort = ((IPEndPoint)listener.LocalEndpoint).Port;
			Thread accepting = new Thread(Accept);
			accepting.IsBackground = true;
			accepting.Name = "CUDLR accept";
			accepting.Start();
			Debug.Log("CUDLR: console listening on 127.0.0.1:" + BoundPort);
		}

		private void Update()
		{
			PendingCommand pending;
			while (mainThreadCommands.TryDequeue(out pending))
			{
				pending.Run();
			}
		}

		private void OnDestroy()
		{
			stopped.Set();
			if (listener != null)
			{
				listener.Stop();
				listener = null;
			}
			lock (clients)
			{
				foreach (TcpClient client in clients)
				{
					client.Close();
				}
				clients.Clear();
			}
			BoundPort = 0;
		}

		private void Accept()
		{
			TcpListener current = listener;
			while (current != null && !stopped.WaitOne(0))
			{
				TcpClient client;
				try
				{
					client = current.AcceptTcpClient();
				}
				catch (SocketException)
				{
					return;
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				catch (InvalidOperationException)
				{
					return;
				}
				lock (clients)
				{
					if (stopped.WaitOne(0))
					{
						client.Close();
						return;
					}
					clients.Add(client);
				}
				Thread serving = new Thread(() => Serve(client));
				serving.IsBackground = true;
				serving.Name = "CUDLR client";
				serving.Start();
			}
		}

		private void Serve(TcpClient client)
		{
			try
			{
				using (NetworkStream stream = client.GetStream())
				using (StreamReader reader = new StreamReader(stream, new UTF8Encoding(false)))
				using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)))
				{
					writer.NewLine = "\n";
					writer.AutoFlush = true;
					writer.Write(Prompt);
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						string answer = Execute(line);
						if (answer.Length > 0 && !answer.EndsWith("\n"))
						{
							answer += "\n";
						}
						writer.Write(answer + Prompt);
					}
				}
			}
			catch (IOException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			finally
			{
				lock (clients)
				{
					clients.Remove(client);
				}
				client.Close();
			}
		}

		/// <summary>Runs one typed line and gives back the answer (empty for an empty line).</summary>
		private string Execute(string line)
		{
			string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				return string.Empty;
			}
			CommandEntry command = CommandRegistry.Find(words[0]);
			if (command == null)
			{
				return "Unknown command: " + words[0];
			}
			string[] arguments = new string[words.Length - 1];
			Array.Copy(words, 1, arguments, 0, arguments.Length);
			if (!command.attribute.runOnMainThread)
			{
				return command.Run(arguments);
			}
			PendingCommand pending = new PendingCommand(command, arguments);
			mainThreadCommands.Enqueue(pending);
			if (WaitHandle.WaitAny(new WaitHandle[] { pending.done, stopped }) == 0)
			{
				return pending.answer;
			}
			return "Server stopped before the command ran";
		}

		/// <summary>A command waiting for the main thread, and its answer once run.</summary>
		private sealed class PendingCommand
		{
			private readonly CommandEntry command;
			private readonly string[] arguments;

			public PendingCommand(CommandEntry command, string[] arguments)
			{
				this.command = command;
				this.arguments = arguments;
				done = new ManualResetEvent(false);
			}

			public ManualResetEvent done { get; private set; }

			public string answer { get; private set; }

			public void Run()
			{
				answer = command.Run(arguments);
				done.Set();
			}
		}
	}
}
