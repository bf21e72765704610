using System;
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using CUDLR;

namespace RalveZa
{
	public class StartCudlrCommand : Command
	{
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		// We need this in the Cudlr Command. We can't inject it, since the Server's gameObject instantiates both the
		// view and the Command.
		private static LoginSignal s_loginSignal;

		[Inject]
		public LoginSignal loginSignal {get; set;}

		public override void Execute()
		{
			Logger.Log("StartCudlrCommand");

			// When skipCudlr is set, s_loginSignal stays null and the "set server.host" command
			// cannot dispatch.
			if(!GameProperties.skipCudlr)
			{
				GameObject CUDLR = new GameObject("CUDLR");
				CUDLR.transform.parent = contextView.transform;
				UnityEngine.Object.DontDestroyOnLoad(CUDLR);
				CUDLR.AddComponent<Server>();

				// The signal is kept in a static field because the static console command has no
				// injected instance to use.
				s_loginSignal = loginSignal;
			}
		}

		// "set" cudlr console command to override game properties
		[Command("set", "set <property.name> <property.value>", true)]
		public static void SetGameProperties(string[] args)
		{
			// The command needs exactly one property name and one value.
			if (args.Length != 2) {
				Logger.Error ("Invalid amount of arguments.");
				Logger.Error ("Usage: set <property.name> <property.value>");
				return;
			}

			Dictionary<string, string> parameters = new Dictionary<string, string> ();
			parameters [args [0]] = args [1];
			GameProperties.Load (parameters);

			// Changing the host dispatches a new login, so the session moves to the new server.
			if (args[0] == "server.host")
			{
				s_loginSignal.Dispatch (TurboAuthProvider.PLATFORM);
			}
		}
	}
}
