// Stand-in for Unity's sub-namespaces that the game's files import without using any type from them: each holds one internal
// marker type and nothing else, because a namespace with no type does not reach the assemblies that reference this one.
namespace UnityEngine.UI
{
	internal static class NamespaceMarker
	{
	}
}

namespace UnityEngine.EventSystems
{
	internal static class NamespaceMarker
	{
	}
}

namespace UnityEngine.Events
{
	internal static class NamespaceMarker
	{
	}
}

namespace UnityEngine.SceneManagement
{
	internal static class NamespaceMarker
	{
	}
}

namespace UnityEngine.Audio
{
	internal static class NamespaceMarker
	{
	}
}

namespace UnityEngine.Rendering
{
	internal static class NamespaceMarker
	{
	}
}

namespace UnityEngine.Assertions
{
	internal static class NamespaceMarker
	{
	}
}

namespace UnityEngine.SocialPlatforms
{
	internal static class NamespaceMarker
	{
	}
}
