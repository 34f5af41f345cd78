using System;
using UnityEngine;

/// <summary>
/// Finds a descendant by name (MessageWallOfText: FindRecursive(gameObject, "swipe", false, false)).
/// Declared from its caller; not written yet.
/// </summary>
public static class Helpers
{
	public static GameObject FindRecursive(GameObject root, string name, bool flag1, bool flag2)
	{
		throw new NotImplementedException();
	}
}
