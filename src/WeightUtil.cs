using System;
using System.Globalization;
using System.Text.RegularExpressions;

/// <summary>
/// Fish weight text from their callers: rankings, duels, blackjack, quests, album, profile. Whole
/// numbers are grams (trophies, caught fish, blackjack scores, quest masses), fractions are
/// kilograms (duel scores, weights that come as text). Shown in kg, or in lb when the settings'
/// units switch (SettingsSystem.UseImperial, "panelSwitcherUnits") is on; three decimals, as
/// PlayerInfo's "0.000" for no fish.
/// </summary>
public static class WeightUtil
{
	const double PoundsPerKilogram = 2.20462262;

	static bool UseImperial
	{
		get { return _.GetSystem<SettingsSystem>().UseImperial; }
	}

	static string Format(double kilograms, string format)
	{
		return (UseImperial ? kilograms * PoundsPerKilogram : kilograms).ToString(format, CultureInfo.InvariantCulture);
	}

	public static string GetWeightString(int weight)
	{
		return GetWeightString(weight / 1000.0);
	}

	public static string GetWeightString(float weight)
	{
		return GetWeightString((double)weight);
	}

	public static string GetWeightString(double weight)
	{
		return Format(weight, "0.000") + " " + GetWeightSymbol();
	}

	/// <summary>As few decimals as the weight needs: "1.5 kg".</summary>
	public static string GetWeightStringWithMinDigits(int weight)
	{
		return getWeightStringWithMinDigits(weight / 1000.0);
	}

	public static string getWeightStringWithMinDigits(double weight)
	{
		return Format(weight, "0.###") + " " + GetWeightSymbol();
	}

	public static string GetWeightStringWithoutSymbol(int weight)
	{
		return Format(weight / 1000.0, "0.000");
	}

	public static string GetWeightSymbol()
	{
		return UseImperial ? "lb" : "kg";
	}

	/// <summary>
	/// Rewrites kg weights inside a quest description (QuestTaskSlot, EventQuestsTaskSlot): with the
	/// imperial switch on, "over 2.5 kg" becomes "over 5.512 lb"; otherwise the text stays.
	/// </summary>
	public static string ReplaceKgWeights(string text)
	{
		if (text == null || !UseImperial)
			return text;
		return Regex.Replace(text, @"(\d+(?:[.,]\d+)?)\s*kg\b", match =>
			getWeightStringWithMinDigits(double.Parse(match.Groups[1].Value.Replace(',', '.'), CultureInfo.InvariantCulture)));
	}
}
