using System;
using UnityEngine;

/// <summary>
/// A pool of instances of one prefab component: get takes a free or new instance, release gives one
/// back, releaseAll gives back all (Prizes, PrizesItem). Declared from its callers; not written yet.
/// </summary>
public class PrefabPool<T> where T : Component
{
	public PrefabPool(T prefab)
	{
		throw new NotImplementedException();
	}

	public T get()
	{
		throw new NotImplementedException();
	}

	public void release(T instance)
	{
		throw new NotImplementedException();
	}

	public void releaseAll()
	{
		throw new NotImplementedException();
	}
}
