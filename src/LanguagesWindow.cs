/*
 * Language picker window. On Start it fills its ScrollBehaviour with one LanguagesCategory per
 * entry of a fixed list. Language is the plain pair of code and display name that each row
 * receives.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class LanguagesWindow : WindowComponent
{
    /// <summary>
    /// Each entry pairs the code that SettingsSystem.SetCurrentLang saves with the name shown on
    /// the row, written in that language.
    /// </summary>
    private List<Language> usedLangs = new List<Language>()
    {
        new Language("pl", "Polski"),
        new Language("de", "Deutsch"),
        new Language("ru", "Pусский"),
        new Language("en", "English"),
        new Language("it", "Italiano"),
        new Language("fr", "Français"),
        new Language("es", "Español"),
        new Language("nl", "Nederlands"),
        new Language("pt", "Português"),
        new Language("rs", "Srpski"),
        new Language("gr", "Ελληνικά"),
        new Language("cz", "Česky")
    };

    // Use this for initialization
    void Start()
    {
        var scroll = gameObject.GetComponent<ScrollBehaviour>();
        scroll.PopulateScroll<LanguagesCategory, Language>(usedLangs, null);
    }
}

public class Language
{
    public string iso;
    public string langName;

    public Language(string iso, string langName)
    {
        this.iso = iso;
        this.langName = langName;
    }
}
