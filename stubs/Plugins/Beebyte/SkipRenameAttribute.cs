// Plain stand-in for Beebyte Obfuscator's SkipRename attribute (Beebyte.Obfuscator): nothing is obfuscated here, so the mark means nothing.
using System;

namespace Beebyte.Obfuscator
{
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
	public sealed class SkipRenameAttribute : Attribute
	{
	}
}
