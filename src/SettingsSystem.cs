/*
 * Reads and writes user settings in LocalSettings and opens the settings and language windows.
 * ChangeSetting saves a flag and raises the static onSettingsChange only when the stored value
 * differs. SetCurrentLang always saves and raises it. The read-only properties query LocalSettings
 * on each access, so they return the latest saved value.
 */
using System;
using BRARIMEX;
using UnityEngine;

public class SettingsSystem : AGameSystem
{
    public delegate void OnSettingsChange(SettingsSystem settings);

    public static event OnSettingsChange onSettingsChange;

    public void openSettings()
    {
        @_.WindowsManager.OpenWindow<SettingsWindow>();
    }

    public void openLanguageSettings()
    {
        @_.WindowsManager.OpenWindow<LanguagesWindow>();
    }

    public bool IsEnabled(string name)
    {
        return LocalSettings.LoadBool(name);
    }

    public Action<bool> ChangeSettingAction(string name)
    {
        // Binds the key into a closure for SwitcherComponent.SetActions. For example,
        // ChangeSettingAction("music_enabled")(false) stores false under that key.
        return enabled => ChangeSetting(name, enabled);
    }

    public void ChangeSetting(string name, bool isEnabled)
    {
        if (LocalSettings.LoadBool(name) != isEnabled)
        {
            Debug.Log(String.Format("Changed setting {0}={1}", name, isEnabled));
            LocalSettings.SaveBool(name, isEnabled);

            if (onSettingsChange != null)
                onSettingsChange(this);
        }
    }

    public void SetCurrentLang(string lang)
    {
        LocalSettings.Save("current_lang", lang);
        if (onSettingsChange != null)
            onSettingsChange(this);
    }

    public bool UseImperial { get { return LocalSettings.LoadBool("use_imperial"); } }
    public string CurrentLang { get { return LocalSettings.Load("current_lang"); } }
    public bool MusicEnabled { get { return LocalSettings.LoadBool("music_enabled"); } }
    public bool VibrationEnabled { get { return LocalSettings.LoadBool("vibration_enabled"); } }
    public bool AnimationEnabled { get { return LocalSettings.LoadBool("animation_enabled"); } }

}
