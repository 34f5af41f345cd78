using UnityEngine;

/// <summary>
/// The main screen's row of icons (shop, map and the others) that MainScreenMode switches on and
/// off: the flags are set first and UpdateIcons applies them and closes the gaps.
/// </summary>
public class DynamicIconsLayout : MonoBehaviour
{
	public bool shopIconShow;
	public bool mapIconShow;
	bool othersShow;

	[SerializeField] GameObject shopIcon;
	[SerializeField] GameObject mapIcon;
	/// <summary>The icons that only SetAllIcons switches.</summary>
	[SerializeField] GameObject[] otherIcons;

	public void SetAllIcons(bool show)
	{
		shopIconShow = show;
		mapIconShow = show;
		othersShow = show;
	}

	/// <summary>Applies the *IconShow flags to the icons.</summary>
	public void UpdateIcons()
	{
		shopIcon.SetActive(shopIconShow);
		mapIcon.SetActive(mapIconShow);
		foreach (GameObject icon in otherIcons)
		{
			icon.SetActive(othersShow);
		}
		UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(transform as RectTransform);
	}
}
