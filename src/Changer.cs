using System;
using UnityEngine;

/// <summary>
/// Added to a GameObject to change a value over time and report each step (EventProgressWindow fades
/// arrows: Change(0, 0.5, 2, alpha => ...)): from the start value to the end one in the given
/// seconds, once a frame; it reports the end value last and removes itself.
/// </summary>
public class Changer : MonoBehaviour
{
	private float from;
	private float to;
	private float time;
	private float elapsed;
	private Action<float> onChange;

	public void Change(float from, float to, float time, Action<float> onChange)
	{
		this.from = from;
		this.to = to;
		this.time = time;
		this.onChange = onChange;
		elapsed = 0f;
		onChange(from);
	}

	private void Update()
	{
		if (onChange == null)
		{
			return;
		}
		elapsed += Time.deltaTime;
		onChange(Mathf.Lerp(from, to, time > 0f ? elapsed / time : 1f));
		if (elapsed >= time)
		{
			onChange = null;
			Destroy(this);
		}
	}
}
