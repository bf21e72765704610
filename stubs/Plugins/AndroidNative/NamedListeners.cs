// Plain stand-in helper for Stan's Assets Android/iOS Native: the listeners that addEventListener(name, handler) keeps per event name, called when the stand-in dispatches that name.
using System;
using System.Collections.Generic;

internal sealed class NamedListeners
{
	private readonly Dictionary<string, List<Action>> listeners = new Dictionary<string, List<Action>>();

	public void Add(string eventName, Action handler)
	{
		List<Action> list;
		if (!listeners.TryGetValue(eventName, out list))
		{
			list = new List<Action>();
			listeners.Add(eventName, list);
		}
		list.Add(handler);
	}

	public void Dispatch(string eventName)
	{
		List<Action> list;
		if (!listeners.TryGetValue(eventName, out list))
		{
			return;
		}
		foreach (Action handler in list.ToArray())
		{
			handler();
		}
	}
}
