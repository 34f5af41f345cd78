/*
 * Runs the login screen. InitializeDropdown hooks the developer cheat sequence to flip ReleaseMode
 * and shows the dev panel only outside release mode. Outside release mode it also fills a
 * build-server dropdown from BuildData.Urls, restores the last choice and the HTTPS setting from
 * PlayerPrefs, and prints build info. It runs again on each Initializer version change and each
 * finished login. The login-start and login-finish events disable and then re-enable the three
 * login buttons. The guest and standalone buttons go to LoginSystem, and the report button goes to
 * ReportSystem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRARIMEX;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LoginMainWindow : WindowComponent
{
    public Image background;

    private void InitializeDropdown()
    {
        DeveloperMode developerMode = base.GetComponent<DeveloperMode>();
        // The callback inverts ReleaseMode on each activation, so entering the cheat sequence
        // twice restores the original mode.
        developerMode.AddOnActivatedCallback(() => _.Initializer.ReleaseMode = !_.Initializer.ReleaseMode);
        developerMode.initCheatSequence();
        // The mode is read once here, and the rest of the method uses this snapshot.
        bool releaseMode = _.Initializer.ReleaseMode;
        this.GetElementByName("devPanel", false).gameObject.SetActive(!releaseMode);
        this.GetText("versionText").text = _.Initializer.playerSettings_version;
        if (!releaseMode)
        {
            Dropdown dropdown = this.GetElementByName<Dropdown>("Dropdown", false);
            // This method can run many times, so old listeners are removed first; otherwise each
            // run would add one more listener writing BuildParams.
            dropdown.onValueChanged.RemoveAllListeners();
            dropdown.onValueChanged.AddListener(delegate (int valueChosen)
            {
                _.BuildParams = BuildData.Urls[valueChosen];
            });
            dropdown.options.Clear();
            dropdown.options = new List<Dropdown.OptionData>();
            foreach (BuildData buildData in BuildData.Urls)
            {
                dropdown.options.Add(new Dropdown.OptionData(buildData.name));
            }
            // When nothing has been saved, the FishFb entry's name is the default. First throws if
            // the saved name matches no entry in Urls.
            string lastName = PlayerPrefs.GetString("lastBuildParams", BuildData.FishFb.name);
            BuildData data = BuildData.Urls.First<BuildData>((BuildData t) => t.name == lastName);
            this.GetElementByName<Text>("Label", false).text = data.name;
            _.BuildParams = data;
            // The loop finds the position of the restored entry, defaulting to 0. For example,
            // with Urls [A, B, C] and saved name "B", index becomes 1.
            int index = 0;
            for (int i = 0; i < BuildData.Urls.Count; i++)
            {
                if (BuildData.Urls[i] == data)
                {
                    index = i;
                }
            }
            // Setting value to a different index raises onValueChanged, which assigns the same
            // BuildData to BuildParams again.
            dropdown.value = index;
            Toggle child = this.GetElementByName<Toggle>("Toggle", false);
            child.onValueChanged.AddListener(delegate (bool https) {
                BuildData.UseSecureConnection(https);
                PlayerPrefs.SetInt("useHTTPS", https ? 1 : 0);
            });
            // GetInt returns 0 for a missing key, so HTTPS starts off. Changing isOn raises the
            // listener, which applies the setting and saves it back.
            child.isOn = PlayerPrefs.GetInt("useHTTPS") == 1;
            // Non-breaking spaces keep each label next to its value when the text wraps.
            this.GetText("buildInfo").text = $"bundleId:\u00A0{ _.Initializer.bundleIdentifier} {_.Initializer.playerSettings_version}({ _.Initializer.playerSettings_bundleVersionCode}), deviceId:\u00A0{ Util.getAccountBackupId() }, protocol version: { _.Initializer.protocolVersion}";
        }
        // The Facebook login button gets a new controller each time this method runs.
        new ConnectWithFacebookController(this.GetElementByName<InjectPrefab>("buttonFacebookLogin", false).GetComponentFromInstance<ConnectWithFacebookView>(), this.GetLockit("loginWithFacebookLabel"), ConnectWithFacebookController.Action.ConnectFb);
    }

    public void refreshBG()
    {
        if (AssetDownloader.GetLogin() != null)
        {
            // The sprite covers the whole downloaded texture with a centered pivot. Nothing
            // changes until that texture is available.
            Sprite sprite = Sprite.Create(AssetDownloader.GetLogin(), new Rect(0f, 0f, (float) AssetDownloader.GetLogin().width, (float) AssetDownloader.GetLogin().height), new Vector2(0.5f, 0.5f));
            this.background.sprite = sprite;
        }
    }

    private void OnEnable()
    {
        LoginSystem._OnLoginStarted += new LoginSystem.OnLoginStarted(this.BlockButtons);
        LoginSystem._OnLoginFinished += new LoginSystem.OnLoginFinished(this.UnblockButtons);
        Initializer._VersionChanged += new Initializer.VersionChanged(this.VersionChanged);
    }

    private void OnDisable()
    {
        LoginSystem._OnLoginStarted -= new LoginSystem.OnLoginStarted(this.BlockButtons);
        LoginSystem._OnLoginFinished -= new LoginSystem.OnLoginFinished(this.UnblockButtons);
        Initializer._VersionChanged -= new Initializer.VersionChanged(this.VersionChanged);
    }

    private void VersionChanged(bool release)
    {
        this.InitializeDropdown();
    }

    public void onStandaloneClick()
    {
        _.GetSystem<LoginSystem>().OpenLoginStandalone();
    }

    public void onGuestClick()
    {
        this.LoginGuest();
    }

    private void LoginGuest()
    {
        _.GetSystem<LoginSystem>().LogIn(LoginSystem.GuestPlatform);
    }

    public void ToggleVersion()
    {
        _.Initializer.ReleaseMode = !_.Initializer.ReleaseMode;
    }

    private void BlockButtons()
    {
        this.GetElementByName<Button>("btnLogin", false).interactable = false;
        this.GetElementByName<Button>("btnLoginSA", false).interactable = false;
        this.GetElementByName<Button>("btnReportProblem", false).interactable = false;
    }

    /// <summary>
    /// The dropdown is rebuilt before the buttons are re-enabled, so the build settings are fresh
    /// for the next attempt.
    /// </summary>
    public void UnblockButtons()
    {
        this.InitializeDropdown();
        this.GetElementByName<Button>("btnLogin", false).interactable = true;
        this.GetElementByName<Button>("btnLoginSA", false).interactable = true;
        this.GetElementByName<Button>("btnReportProblem", false).interactable = true;
    }

    public void ReportProblem()
    {
        _.GetSystem<ReportSystem>().SendReport(null);
    }

    /// <summary>
    /// The empty override makes back do nothing on this screen.
    /// </summary>
    public override void onBackClick()
    {
    }
}
