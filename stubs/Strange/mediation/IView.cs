// Replacement for StrangeIoC's view interface: a component that registers with a context to be injected and mediated.
namespace strange.extensions.mediation.api
{
	public interface IView
	{
		/// <summary>Whether the view must find a context (it is still held until one starts).</summary>
		bool requiresContext { get; set; }

		/// <summary>Whether a context has taken the view.</summary>
		bool registeredWithContext { get; set; }

		/// <summary>Whether Awake and Start register the view by themselves.</summary>
		bool autoRegisterWithContext { get; }
	}
}
