/*
 * One row in the language list. Init shows the language's name, and a click saves its ISO code as
 * the current language and restarts the game. Init ignores its args and callback.
 */
using UnityEngine;
using UnityEngine.UI;


public class LanguagesCategory : WindowElement, IScroll<Language>
{
    Language lang;

    public void Init(Language lang, object[] args, System.Action callback = null)
    {
		GetText("textName").text = lang.langName;
		this.lang = lang;
    }

    public void onClick()
    {
        @_.GetSystem<SettingsSystem>().SetCurrentLang(lang.iso);
        @_.GetSystem<LoginSystem>().RestartGame();
    }
}
