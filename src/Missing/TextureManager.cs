using System;
using UnityEngine;

/// <summary>
/// Static form of the remote texture setter, used by QuestTaskSlot (the others use _.TextureManager,
/// a RemoteTextureManager). Declared from its caller; not written yet.
/// </summary>
public static class TextureManager
{
	public static void SetTexture(GameObject target, string url)
	{
		throw new NotImplementedException();
	}
}
