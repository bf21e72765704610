// Replacement for StrangeIoC's ContextView: the MonoBehaviour at the root of a scene that holds its context; destroying it removes the context.
using strange.extensions.context.api;
using UnityEngine;

namespace strange.extensions.context.impl
{
	public class ContextView : MonoBehaviour, IContextView
	{
		public ContextView()
		{
		}

		public IContext context { get; set; }

		protected virtual void OnDestroy()
		{
			if (context != null)
			{
				context.OnRemove();
			}
		}
	}
}
