/*
 * Opens the platform's app store link; the back button does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewVersionWindow : WindowComponent
{
    public void onGetNewVersion()
    {
        Application.OpenURL(_.Platform.showAppLink);
    }

    public override void onBackClick()
    {
    }
}
