// Replacement for StrangeIoC's view-to-context lookup (View.bubbleToContext): which context a view belongs to, and the views waiting for a context to start.
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.mediation.api;
using UnityEngine;

namespace strange.extensions.context.impl
{
	/// <summary>
	/// A view belongs to the context of the nearest ContextView among its GameObject and its transform parents; with
	/// none, on its last try (Start), to the first context. If that context has not started (or its ContextView has no
	/// context yet), the view waits and is taken when a context starts. The context a view joined is kept, so it is
	/// the one told when the view is destroyed.
	/// </summary>
	internal static class ViewRegistry
	{
		private static readonly Dictionary<object, IContext> registered = new Dictionary<object, IContext>(ReferenceEqualityComparer.Instance);
		private static readonly List<MonoBehaviour> waiting = new List<MonoBehaviour>();
		private static readonly HashSet<object> lastTried = new HashSet<object>(ReferenceEqualityComparer.Instance);

		internal static void Register(MonoBehaviour view, bool finalTry)
		{
			if ((object)view == null || registered.ContainsKey(view))
			{
				return;
			}
			bool final = finalTry || lastTried.Contains(view);
			bool underContextView;
			IContext target = FindContext(view, final, out underContextView);
			Context context = target as Context;
			if (context != null && context.started)
			{
				Attach(view, context);
				return;
			}
			if (underContextView || final)
			{
				IView asView = view as IView;
				if (!underContextView && asView != null && !asView.requiresContext)
				{
					return;
				}
				if (!waiting.Contains(view))
				{
					waiting.Add(view);
				}
				if (final)
				{
					lastTried.Add(view);
				}
			}
		}

		internal static void Unregister(MonoBehaviour view)
		{
			waiting.Remove(view);
			lastTried.Remove(view);
			IContext context;
			if (registered.TryGetValue(view, out context))
			{
				registered.Remove(view);
				IView asView = view as IView;
				if (asView != null)
				{
					asView.registeredWithContext = false;
				}
				context.RemoveView(view);
			}
		}

		/// <summary>Gives the waiting views that belong to the context that just started to it.</summary>
		internal static void ContextStarted(Context context)
		{
			foreach (MonoBehaviour view in waiting.ToArray())
			{
				if (view == null)
				{
					waiting.Remove(view);
					lastTried.Remove(view);
					continue;
				}
				bool underContextView;
				IContext target = FindContext(view, lastTried.Contains(view), out underContextView);
				Context started = target as Context;
				if (started != null && started.started)
				{
					Attach(view, started);
				}
			}
		}

		private static IContext FindContext(MonoBehaviour view, bool final, out bool underContextView)
		{
			for (Transform node = view.transform; node != null; node = node.parent)
			{
				ContextView holder = node.gameObject.GetComponent<ContextView>();
				if (holder != null)
				{
					underContextView = true;
					return holder.context;
				}
			}
			underContextView = false;
			return final ? Context.firstContext : null;
		}

		private static void Attach(MonoBehaviour view, IContext context)
		{
			waiting.Remove(view);
			lastTried.Remove(view);
			registered[view] = context;
			IView asView = view as IView;
			if (asView != null)
			{
				asView.registeredWithContext = true;
			}
			context.AddView(view);
		}
	}
}
