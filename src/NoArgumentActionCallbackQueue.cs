using System;
using System.Collections.Generic;

/// <summary>
/// The callbacks waiting for one piece of asynchronous work, such as caching a server object: the
/// first caller starts the work, later ones only wait, and all are called when it ends.
/// </summary>
public class NoArgumentActionCallbackQueue : IAsyncMethodCallbackQueue<Action>
{
	private readonly List<Action> callbacks = new List<Action>();

	public List<Action> Callbacks
	{
		get { return callbacks; }
	}

	/// <summary>
	/// Returns true when the callback is the first one waiting, i.e. the caller must start the work.
	/// </summary>
	public bool Add(Action callback)
	{
		callbacks.Add(callback);
		return callbacks.Count == 1;
	}

	public void Clear()
	{
		callbacks.Clear();
	}
}
