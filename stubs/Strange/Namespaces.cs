// Replacement for StrangeIoC namespaces the game imports but takes nothing from: each holds one internal marker type and
// nothing else, because a namespace with no type does not reach the assemblies that reference this one.

namespace strange.extensions.injector
{
	internal static class NamespaceMarker
	{
	}
}

namespace strange.extensions.tasks.impl
{
	internal static class NamespaceMarker
	{
	}
}

namespace strange.extensions.meta.api
{
	internal static class NamespaceMarker
	{
	}
}

namespace strange.extensions.signal.examples.basic
{
	internal static class NamespaceMarker
	{
	}
}

namespace strange.extensions.implicitBind
{
	internal static class NamespaceMarker
	{
	}
}

namespace strange.extensions.implicitBind.api
{
	internal static class NamespaceMarker
	{
	}
}

namespace strange.extensions.reflector.api
{
	internal static class NamespaceMarker
	{
	}
}

namespace strange.extensions.dispatcher.eventdispatcher.api
{
	internal static class NamespaceMarker
	{
	}
}

namespace strange.extensions.dispatcher.eventdispatcher.impl
{
	internal static class NamespaceMarker
	{
	}
}
