using System;

/// <summary>
/// Fish weight text (kg/lb) from their callers: rankings, duels, blackjack, quests, album, profile.
/// Declared from its callers; not written yet.
/// </summary>
public static class WeightUtil
{
	public static string GetWeightString(int weight)
	{
		throw new NotImplementedException();
	}

	public static string GetWeightString(float weight)
	{
		throw new NotImplementedException();
	}

	public static string GetWeightString(double weight)
	{
		throw new NotImplementedException();
	}

	public static string GetWeightStringWithMinDigits(int weight)
	{
		throw new NotImplementedException();
	}

	public static string getWeightStringWithMinDigits(double weight)
	{
		throw new NotImplementedException();
	}

	public static string GetWeightStringWithoutSymbol(int weight)
	{
		throw new NotImplementedException();
	}

	public static string GetWeightSymbol()
	{
		throw new NotImplementedException();
	}

	/// <summary>Rewrites kg weights inside a quest description (QuestTaskSlot, EventQuestsTaskSlot).</summary>
	public static string ReplaceKgWeights(string text)
	{
		throw new NotImplementedException();
	}
}
