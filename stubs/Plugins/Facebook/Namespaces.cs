// Plain stand-in for the Facebook SDK's namespaces Facebook.MiniJSON and Facebook.Unity, which the game imports but takes nothing from: each holds one internal marker type, because a namespace with no type does not reach the assemblies that reference this one.
namespace Facebook.MiniJSON
{
	internal static class NamespaceMarker
	{
	}
}

namespace Facebook.Unity
{
	internal static class NamespaceMarker
	{
	}
}
