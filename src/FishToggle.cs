using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A page dot of the magazine window (OpenMagazinesWindow): Turn lights it or puts it out, shown by
/// its Toggle without raising the toggle's event; a tap (its Button calls Click) raises onClick.
/// </summary>
public class FishToggle : MonoBehaviour
{
	public event Action onClick;

	public void Turn(bool on)
	{
		GetComponent<Toggle>().SetIsOnWithoutNotify(on);
	}

	public void Click()
	{
		if (onClick != null)
		{
			onClick();
		}
	}
}
