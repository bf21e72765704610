// Plain stand-in helper for CUDLR's console (namespace CUDLR): finds the static methods marked [Command] in the loaded assemblies that can use the attribute, by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace CUDLR
{
	internal static class CommandRegistry
	{
		private static readonly object gate = new object();
		private static Dictionary<string, CommandEntry> commands;

		/// <summary>The command with this name (any case), or null. The assemblies are searched again when the name is not known yet.</summary>
		public static CommandEntry Find(string name)
		{
			lock (gate)
			{
				CommandEntry entry;
				if (commands != null && commands.TryGetValue(name, out entry))
				{
					return entry;
				}
				commands = Scan();
				return commands.TryGetValue(name, out entry) ? entry : null;
			}
		}

		private static Dictionary<string, CommandEntry> Scan()
		{
			Dictionary<string, CommandEntry> found = new Dictionary<string, CommandEntry>(StringComparer.OrdinalIgnoreCase);
			Assembly own = typeof(CommandAttribute).Assembly;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (assembly != own && !References(assembly, own))
				{
					continue;
				}
				foreach (Type type in TypesOf(assembly))
				{
					foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						CommandAttribute attribute = method.GetCustomAttribute<CommandAttribute>();
						if (attribute == null || string.IsNullOrEmpty(attribute.command))
						{
							continue;
						}
						ParameterInfo[] parameters = method.GetParameters();
						bool takesWords = parameters.Length == 1 && parameters[0].ParameterType == typeof(string[]);
						if (parameters.Length != 0 && !takesWords)
						{
							continue;
						}
						found[attribute.command] = new CommandEntry(attribute, method, takesWords);
					}
				}
			}
			return found;
		}

		private static bool References(Assembly assembly, Assembly target)
		{
			string targetName = target.GetName().Name;
			foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
			{
				if (reference.Name == targetName)
				{
					return true;
				}
			}
			return false;
		}

		private static IEnumerable<Type> TypesOf(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				List<Type> loaded = new List<Type>();
				foreach (Type type in e.Types)
				{
					if (type != null)
					{
						loaded.Add(type);
					}
				}
				return loaded;
			}
		}
	}
}
