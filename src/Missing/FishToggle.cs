using System;
using UnityEngine;

/// <summary>
/// A page dot of the magazine window: raises onClick when tapped, Turn switches it on or off
/// (OpenMagazinesWindow). Declared from its caller; not written yet.
/// </summary>
public class FishToggle : MonoBehaviour
{
	public event Action onClick;

	public void Turn(bool on)
	{
		throw new NotImplementedException();
	}
}
