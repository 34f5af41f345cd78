using System.Globalization;

/// <summary>
/// The system language as a two-letter code, used when the player has not chosen one.
/// </summary>
public static class LanguageHelper
{
    public static string Get2LetterISOCodeFromSystemLanguage()
    {
        string code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
        return string.IsNullOrEmpty(code) || code == "iv" ? "en" : code;
    }
}
