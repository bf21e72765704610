// Plain stand-in for CUDLR's Command attribute (namespace CUDLR): marks a static method as a console command; the Server finds it by reflection and runs it with the words typed after its name.
using System;

namespace CUDLR
{
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
	public class CommandAttribute : Attribute
	{
		public CommandAttribute(string command, string help, bool runOnMainThread = true)
		{
			this.command = command;
			this.help = help;
			this.runOnMainThread = runOnMainThread;
		}

		/// <summary>The word that runs the command.</summary>
		public string command { get; private set; }

		/// <summary>How to use the command.</summary>
		public string help { get; private set; }

		/// <summary>Whether the command runs on the main thread (in the frame loop) rather than on the connection's thread.</summary>
		public bool runOnMainThread { get; private set; }
	}
}
