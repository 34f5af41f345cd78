using System;
using System.Collections.Generic;

// A namespace of this name exists because some files say "using Future;"; the compiler lets it
// stand beside the generic class Future<T>.
namespace Future
{
}

/// <summary>
/// A result that arrives later. then() registers a callback and returns the same future; once
/// finished, then() fires at once. finish() fires every registered callback once; only the first
/// finish counts. cancel() drops the callbacks and ignores a later finish.
/// </summary>
public class Future<T>
{
	protected T result;
	List<Action<T>> callbacks = new List<Action<T>>();
	bool finished;
	bool cancelled;

	protected bool IsFinished { get { return finished; } }

	public Future<T> then(Action<T> callback)
	{
		if (callback == null || cancelled)
		{
			return this;
		}
		if (finished)
		{
			callback(result);
		}
		else
		{
			callbacks.Add(callback);
		}
		return this;
	}

	/// <summary>
	/// Like then(callback), but the callback is skipped when the owner has been destroyed by then.
	/// </summary>
	public Future<T> then(UnityEngine.Object owner, Action<T> callback)
	{
		return then(value =>
		{
			if (owner != null)
			{
				callback(value);
			}
		});
	}

	public virtual void finish(T value)
	{
		if (finished || cancelled)
		{
			return;
		}
		finished = true;
		result = value;
		List<Action<T>> toCall = callbacks;
		callbacks = new List<Action<T>>();
		foreach (Action<T> callback in toCall)
		{
			callback(result);
		}
	}

	public void cancel()
	{
		cancelled = true;
		callbacks.Clear();
	}
}
