using System;
using UnityEngine;

/// <summary>
/// Added to a GameObject to change a value over time and report each step (EventProgressWindow fades
/// arrows: Change(0, 0.5, 2, alpha => ...)). Declared from its caller; not written yet.
/// </summary>
public class Changer : MonoBehaviour
{
	public void Change(float from, float to, float time, Action<float> onChange)
	{
		throw new NotImplementedException();
	}
}
