using System;

/// <summary>
/// Ad settings: which interstitials and rewarded ads to show, how often, and the order of the
/// ad networks for each kind.
/// </summary>
[Serializable]
public class AdsDTO
{
	[Serializable]
	public class FrequencyDTO
	{
		public int afterFishing;
		public int fisheryEnter;
	}

	[Serializable]
	public class InterstitialsDTO
	{
		public bool enabled;
		public FrequencyDTO frequency;
	}

	[Serializable]
	public class RewardedDTO
	{
		public bool enabled;
		public int amount;
	}

	[Serializable]
	public class ShowingDTO
	{
		public InterstitialsDTO interstitials;
		public RewardedDTO rewarded;
	}

	[Serializable]
	public class WaterfallDTO
	{
		public string[] contextual;
		public string[] rewarded;
	}

	public ShowingDTO showing;
	public WaterfallDTO waterfall;
}
