using System;
using System.Collections.Generic;

/// <summary>
/// Event hub keyed by id: handlers with no argument or one typed argument; a broadcast calls the
/// handlers of its id whose argument type matches, in the order they were added.
/// </summary>
public class EventNotifyBase<TKey>
{
	private readonly Dictionary<TKey, List<Delegate>> handlers = new Dictionary<TKey, List<Delegate>>();

	private void AddHandler(TKey id, Delegate handler)
	{
		List<Delegate> list;
		if (!handlers.TryGetValue(id, out list))
		{
			list = new List<Delegate>();
			handlers.Add(id, list);
		}
		list.Add(handler);
	}

	private List<Delegate> Handlers(TKey id)
	{
		List<Delegate> list;
		return handlers.TryGetValue(id, out list) ? new List<Delegate>(list) : new List<Delegate>();
	}

	public void add(TKey id, Action handler)
	{
		AddHandler(id, handler);
	}

	public void add<TArg>(TKey id, Action<TArg> handler)
	{
		AddHandler(id, handler);
	}

	public void broadcast(TKey id)
	{
		foreach (Delegate d in Handlers(id))
		{
			(d as Action)?.Invoke();
		}
	}

	public void broadcast<TArg>(TKey id, TArg arg)
	{
		foreach (Delegate d in Handlers(id))
		{
			(d as Action<TArg>)?.Invoke(arg);
		}
	}

	public void CleanUp()
	{
		handlers.Clear();
	}
}
