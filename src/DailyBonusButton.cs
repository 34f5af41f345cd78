/*
 * Opens the daily bonus popup and fills it when clicked.
 */
using UnityEngine;

public class DailyBonusButton : MonoBehaviour
{
    public void onClick()
    {
        var window = @_.WindowsManager.OpenWindow<DailyBonusPopupWindow>();
        window.FillWithData();
    }
}
