// Plain stand-in helper for CUDLR's console (namespace CUDLR): one [Command] method and how to run it; running it gives back what it wrote to the log (Console out and error, where UnityEngine.Debug writes) and what it returned.
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace CUDLR
{
	internal sealed class CommandEntry
	{
		/// <summary>One command runs at a time, since the log is caught by swapping the process's Console writers.</summary>
		private static readonly object runGate = new object();

		private readonly MethodInfo method;
		private readonly bool takesWords;

		public CommandEntry(CommandAttribute attribute, MethodInfo method, bool takesWords)
		{
			this.attribute = attribute;
			this.method = method;
			this.takesWords = takesWords;
		}

		public CommandAttribute attribute { get; private set; }

		public string Run(string[] words)
		{
			lock (runGate)
			{
				StringWriter captured = new StringWriter();
				TextWriter oldOut = Console.Out;
				TextWriter oldError = Console.Error;
				Console.SetOut(new TeeWriter(oldOut, captured));
				Console.SetError(new TeeWriter(oldError, captured));
				try
				{
					object returned = method.Invoke(null, takesWords ? new object[] { words } : new object[0]);
					if (returned != null)
					{
						captured.WriteLine(returned);
					}
				}
				catch (TargetInvocationException e)
				{
					captured.WriteLine("Error: " + e.InnerException);
				}
				finally
				{
					Console.SetOut(oldOut);
					Console.SetError(oldError);
				}
				return captured.ToString();
			}
		}

		/// <summary>Writes to the console as before and to the answer.</summary>
		private sealed class TeeWriter : TextWriter
		{
			private readonly TextWriter console;
			private readonly TextWriter answer;

			public TeeWriter(TextWriter console, TextWriter answer)
			{
				this.console = console;
				this.answer = answer;
			}

			public override Encoding Encoding
			{
				get { return console.Encoding; }
			}

			public override void Write(char value)
			{
				console.Write(value);
				answer.Write(value);
			}

			public override void Write(string value)
			{
				console.Write(value);
				answer.Write(value);
			}

			public override void WriteLine(string value)
			{
				console.WriteLine(value);
				answer.WriteLine(value);
			}

			public override void Flush()
			{
				console.Flush();
			}
		}
	}
}
