using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of instances of one prefab component: get takes a released or a new instance (the
/// caller places it), release hides one and keeps it for the next get, releaseAll gives back all
/// (Prizes, PrizesItem). Instances destroyed meanwhile are skipped.
/// </summary>
public class PrefabPool<T> where T : Component
{
	private readonly T prefab;
	private readonly List<T> instances = new List<T>();
	private readonly Stack<T> free = new Stack<T>();

	public PrefabPool(T prefab)
	{
		this.prefab = prefab;
	}

	public T get()
	{
		while (free.Count > 0)
		{
			T instance = free.Pop();
			if (instance != null)
			{
				instance.gameObject.SetActive(true);
				return instance;
			}
		}
		T created = Object.Instantiate(prefab);
		instances.Add(created);
		return created;
	}

	public void release(T instance)
	{
		instance.gameObject.SetActive(false);
		free.Push(instance);
	}

	public void releaseAll()
	{
		free.Clear();
		instances.RemoveAll(instance => instance == null);
		foreach (T instance in instances)
		{
			release(instance);
		}
	}
}
