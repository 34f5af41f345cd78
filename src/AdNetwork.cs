using UnityEngine.Events;

/// <summary>
/// Base of the ad networks (HeyzapAdNetwork, TapjoyAdNetwork), which implement all five members.
/// AdSystem creates them with new and puts them in its AdNetworkWaterfall.
/// </summary>
public abstract class AdNetwork
{
	internal abstract void Initialize();

	internal abstract bool IsReady(AdSystem.Source source);

	internal abstract bool ShowContextual(AdSystem.Source source);

	internal abstract bool ShowRewarded(RewardDTO rewardDTO, AdSystem.Source clickLocation, UnityAction afterShow);

	internal abstract bool ShowRewardedWihoutBackend(UnityAction afterShow, AdSystem.Source source);
}
