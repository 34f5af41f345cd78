using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A panel of the main screen that slides out of view when hidden, alone or with its group: hiding
/// moves it by hiddenOffset over duration seconds, showing moves it back.
/// </summary>
public class HideMotion : MonoBehaviour
{
	static readonly List<HideMotion> all = new List<HideMotion>();

	/// <summary>The group that HideGroup names ("main", "panels"); empty for none.</summary>
	[SerializeField] string group = "";
	[SerializeField] Vector2 hiddenOffset = new Vector2(0, 300);
	[SerializeField] float duration = 0.3f;

	bool hidden;
	/// <summary>0 where the view placed the panel, 1 fully moved by hiddenOffset.</summary>
	float progress;

	/// <summary>Set by MainScreenWindow/MainScreenMode to hide or show this panel.</summary>
	public bool hide
	{
		get { return hidden; }
		set { hidden = value; }
	}

	/// <summary>Whether the panel is shown: not hidden and back in place (DuelTopPanel reads it every frame).</summary>
	public bool show
	{
		get { return !hidden && progress <= 0f; }
	}

	void Awake()
	{
		all.Add(this);
	}

	void OnDestroy()
	{
		all.Remove(this);
	}

	/// <summary>Hides or shows every HideMotion of the named group ("main", "panels").</summary>
	public static void HideGroup(string group, bool _hide)
	{
		all.RemoveAll(motion => motion == null);
		foreach (HideMotion motion in all)
		{
			if (motion.group == group)
				motion.hide = _hide;
		}
	}

	/// <summary>
	/// Moves by the change of progress only, so other moves of the panel (the tall-screen shift)
	/// are kept.
	/// </summary>
	void Update()
	{
		float target = hidden ? 1f : 0f;
		if (progress == target)
			return;
		float next = duration <= 0f ? target : Mathf.MoveTowards(progress, target, Time.unscaledDeltaTime / duration);
		RectTransform rt = transform as RectTransform;
		if (rt != null)
			rt.anchoredPosition += hiddenOffset * (next - progress);
		progress = next;
	}
}
