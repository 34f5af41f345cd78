/*
 * Settings screen wiring. On Start each switcher is bound to its LocalSettings key through
 * SettingsSystem. The animations row appears only when the backend supports animations, and the
 * language label shows the preferred system language in upper case. A Facebook connect teaser is
 * built only for guests. The report category is always shown, and the player ID label reads the
 * portal ID.
 */
using System;
using UnityEngine.UI;

public class SettingsWindow : WindowComponent
{
    private void Start()
    {
        SetupSwitcher("panelSwitcherUnits", "use_imperial");
        SetupSwitcher("panelSwitcherVibration", "vibration_enabled");
        SetupSwitcher("panelSwitcherMusic", "music_enabled");
        if (@_.Model.FisheryModel.AreAnimationsSupportedByBackend())
            SetupSwitcher("panelSwitcherAnimations", "animation_enabled");
        else
            GetElementByName("categoryAnimations").SetActive(false);

        SetupSwitcher("panelSwitcherShortValues", "use_short_values");

        GetText("textLanguage").text = @_.GetSystem<LockitSystem>().GetPrefferedSystemLanguage().ToUpper();

        if (@_.GetSystem<LoginSystem>().IsGuest())
        {
            new ConnectWithFacebookController(GetElementByName<InjectPrefab>("btnConnectFb").GetComponentFromInstance<ConnectWithFacebookView>(),
                GetLockit("loginWithFacebookLabel"),
                ConnectWithFacebookController.Action.ShowTeaser);
        }
        else
        {
            GetElementByName("btnConnectFb").SetActive(false);
        }

        var reportButton = true;
        GetElementByName("categoryReport").SetActive(reportButton);
        // A null portal ID prints as "Player ID: " with nothing after it.
        GetElementByName("playerID").GetComponentInChildren<Text>().text = "Player ID: "+ @_.GetSystem<LoginSystem>().portalId;
    }

    private void SetupSwitcher(string element, string settingName)
    {
        // The switcher starts from the stored value and writes each toggle back to the same key.
        GetElementByName<SwitcherComponent>(element).SetActions(@_.GetSystem<SettingsSystem>().IsEnabled(settingName),
            @_.GetSystem<SettingsSystem>().ChangeSettingAction(settingName));
    }

    public void onLanguageClicked()
    {
        @_.GetSystem<SettingsSystem>().openLanguageSettings();
    }

	public void onLogoutClick()
	{
		@_.GetSystem<LoginSystem>().RestartGame();
    }

    public void onReportClick()
    {
        // No text is passed, so the mailed report ends with an empty error field.
        @_.GetSystem<ReportSystem>().SendReport();
    }
}
