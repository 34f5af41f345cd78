using System.Collections.Generic;

/// <summary>
/// A future list that can merge a cache into its result: after useCache(cache), the list that
/// finishes it is handed on with the cached items first and the new ones after (items already in
/// the cache are not repeated). The cache list itself is not changed.
/// </summary>
public class CachedFuture<T> : Future<List<T>>
{
	List<T> cache;

	public CachedFuture<T> useCache(List<T> cache)
	{
		this.cache = cache;
		if (IsFinished)
		{
			result = Merge(result);
		}
		return this;
	}

	public override void finish(List<T> value)
	{
		base.finish(IsFinished ? value : Merge(value));
	}

	List<T> Merge(List<T> value)
	{
		if (cache == null)
		{
			return value;
		}
		List<T> merged = new List<T>(cache);
		if (value != null)
		{
			foreach (T item in value)
			{
				if (!merged.Contains(item))
				{
					merged.Add(item);
				}
			}
		}
		return merged;
	}
}
