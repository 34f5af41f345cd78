/*
 * On Awake, sets the LayoutElement's minimum height to the tall or normal value, then removes this
 * component.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeMinHeightDOTS : MonoBehaviour
{
	public float normalValue;
	public float tallValue;

	void Awake()
	{
		GetComponent<LayoutElement>().minHeight = _.WindowsManager.IsTallScreen ? tallValue : normalValue;
		Destroy(this);
	}
}
