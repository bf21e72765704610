// Replacement for StrangeIoC's context interfaces and keys: a context (bindings plus start-up) and the view that holds it.
namespace strange.extensions.context.api
{
	public interface IContext
	{
		/// <summary>Makes the core binders, maps the bindings, takes the views waiting for it and (auto start-up) launches.</summary>
		IContext Start();

		void Launch();

		/// <summary>Called when the context's view is destroyed.</summary>
		void OnRemove();

		/// <summary>The GameObject of the context's view.</summary>
		object GetContextView();

		/// <summary>Takes a view in: it is injected and mediated.</summary>
		void AddView(object view);

		/// <summary>Lets a view go: its mediators get OnRemove.</summary>
		void RemoveView(object view);
	}

	public interface IContextView
	{
		IContext context { get; set; }
	}

	/// <summary>Names of what every context binds about itself.</summary>
	public enum ContextKeys
	{
		/// <summary>The context (IContext).</summary>
		CONTEXT,
		/// <summary>The GameObject of the context's view.</summary>
		CONTEXT_VIEW,
	}
}
