/*
 * On Awake, sets the RectTransform height to the tall or normal value by screen type, then removes
 * this component.
 */
using UnityEngine;

public class ChangeHeightDOTS : MonoBehaviour
{
    public float normalValue;
    public float tallValue;

    void Awake()
    {
        RectTransformExtensions.SetHeight(GetComponent<RectTransform>(), _.WindowsManager.IsTallScreen ? tallValue : normalValue);
        Destroy(this);
    }
}
