/*
 * Shows the end-of-event popup in one of two layouts, chosen by the runtime type of the context
 * object. init sends a club competition to a layout that hides the reward section and shows a win
 * or loss ribbon, texts and the fishery thumbnail. It sends a seasonal reward to a layout that
 * hides the competition section and fills in the topic, the message, up to two badges and the
 * reward list.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marker types with no members; only their runtime type matters, and init uses it to pick the
/// layout.
/// </summary>
public abstract class EventFinishedContext
{
}

public class EventFinishedSeasonalRewardContext: EventFinishedContext
{
}

public class EventFinishedClubCompetitionContext : EventFinishedContext
{
}

public class EventFinishedWindow : WindowComponent
{
	public Image badge1;
	public Image badge2;


    /// <summary>
    /// Picks the green ribbon for a win and the red one for a loss, loading it through the
    /// downloader from the paths held by GraphicsSystem.
    /// </summary>
    public static Sprite GetRibbon(bool won)
    {
        return AssetDownloader.GetSprite(won ? @_.GetSystem<GraphicsSystem>().RibbonGreen : @_.GetSystem<GraphicsSystem>().RibbonRed);
    }

	/// <summary>
	/// A context of any other type, or null, matches neither branch and leaves the window unfilled.
	/// </summary>
	public void init(JS.Data msg, EventFinishedContext context)
	{
		if (context is EventFinishedSeasonalRewardContext)
		{
			initSeasonalReward(msg);
		}
		else if (context is EventFinishedClubCompetitionContext)
		{
			initClubCompetition(msg);
		}
	}

	private void initClubCompetition(JS.Data msg)
	{
		GetElementByName("rewardContext").SetActive(false);
		bool won = msg["result"].AsBool();
		int fisheryId = msg["fishery_id"].AsInt32();
		GetElementByName<Image>("panelName").sprite = GetRibbon(won);
		GetText("textTopic").text = GetLockit("fls.competition.rewards.headers");
		GetText("textName").text = msg["topic"].AsString();
		GetText("textGratz").text = GetLockit(won ? "fls.competition.rewards.subtitle_winner" : "fls.competition.rewards.subtitle_loser");
		GetText("textReward").text = GetLockit(won ? "fls.competition.rewards.info_winner" : "fls.competition.rewards.info_loser");
		// The fishery is looked up by the id from the message so that its current thumbnail can be
		// shown.
		FisheryDTO fishery = @_.Model.FisheryModel.GetFishery(fisheryId);
		@_.TextureManager.SetTexture(GetElementByName("imageFishery"), fishery.currentContent.thumb);
	}

    private void initSeasonalReward(JS.Data msg)
	{
		GetElementByName("competitionContext").SetActive(false);
		string topic = msg["topic"].AsString();
		string message = msg["message"].AsString();
		RewardDTO rewards = JS.Serialization.Deserialize<RewardDTO>(msg["rewards"]);

		GetText("textTopic").text = GetLockit("str.fls.seasonalevent.rewards.header");
		GetText("textName").text = topic;
		// Turns HTML line breaks from the server text into newlines for the Text component.
		GetText("textMessage").text = message.Replace("<br>", "\n");
		GetText("textRewards").text = GetLockit("str.rewardsfortourney");

		// The reward list is added only inside this check, so rewards without a badges array show
		// no list.
		if (rewards != null && rewards.badges != null)
		{
			if (rewards.badges.Length > 0)
			{
				rewards.badges[0].ImageLoader.SetImage(badge1);
				// The second badge is shown only when a second badge exists and its image URL is
				// non-empty.
				if (rewards.badges.Length > 1 && !string.IsNullOrEmpty(rewards.badges[1].ImageLoader.ImageUrl))
				{
					badge2.gameObject.SetActive(true);
					rewards.badges[1].ImageLoader.SetImage(badge2);
				}
			}
			@_.GetSystem<WindowSystem>().AddRewards(GetElementByName("swipe"), rewards, true);
		}
	}
}
