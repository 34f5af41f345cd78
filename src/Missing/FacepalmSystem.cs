using System;

/// <summary>
/// Shows the "too poor" facepalm when the player lacks a currency (FishingSystem). Declared from its
/// caller; not written yet.
/// </summary>
public class FacepalmSystem : AGameSystem
{
	public void onFacepalm(TooPoorFacepalmDTO facepalm)
	{
		throw new NotImplementedException();
	}
}
