/*
 * Fills the front face of a prize card in one of three ways: by level and required points, by
 * ranking place and points, or by a free title and label. Each way sets up the badge area through
 * SetBadges and adds the reward items to "swipe". Only the level form also resets the item scroll
 * to its start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EventProgressPrizeWindow : WindowElement
{
	public void Fill(int level, EventRewardDTO reward, bool useMultipleBadges = false)
	{
		GetText("textLevel").text = GetLockit("mobile.level") + " " + level;
		// The custom format groups the goal into threes separated by spaces, with room for up to
		// 18 digits.
		GetText("textReq").text = string.Format("({0}{1} {2})", GetLockit("mobile.required"), reward.goal.ToString("### ### ### ### ### ##0"), GetLockit("pkt"));
		SetBadges(reward, useMultipleBadges);
		@_.GetSystem<WindowSystem>().AddRewards(GetElementByName("swipe"), reward, true);
		StartCoroutine(AfterFill(this.GetElementByName<ScrollRect>("swipeItems")));
	}

	/// <summary>
	/// Resets the scroll to the left, waits until something moves it off 0, then waits one more
	/// frame and resets it again. If the position never moves, the coroutine keeps waiting.
	/// </summary>
	IEnumerator AfterFill(ScrollRect scroll)
	{
		scroll.horizontalNormalizedPosition = 0;
		yield return new WaitUntil(() => scroll.horizontalNormalizedPosition != 0);
		yield return null;
		scroll.horizontalNormalizedPosition = 0;
	}

	public void FillForRanking(int place, long points, EventRewardDTO reward, bool useMultipleBadges = false)
	{
		GetText("textLevel").text = GetLockit("tournamentResult.placeLabel") + " " + place + ".";
		GetText("textReq").text = points.ToString("### ### ### ### ### ##0") + " " + GetLockit("fls.talent.pts");
		SetBadges(reward, useMultipleBadges);
		@_.GetSystem<WindowSystem>().AddRewards(GetElementByName("swipe"), reward, true);
	}
    public void Fill(string title, string label, EventRewardDTO reward, bool useMultipleBadges = false)
    {
        GetText("textLevel").text = title;
        GetText("textReq").text = label;
        SetBadges(reward, useMultipleBadges);
        @_.GetSystem<WindowSystem>().AddRewards(GetElementByName("swipe"), reward, true);
    }
    private void SetBadges(EventRewardDTO reward, bool useMultipleBadges = false)
	{
		// Several badges are laid out only when this is requested and there is more than one
		// badge. The first badge fills the "oneOfMany" template and each further badge fills a
		// clone of it; with no badges at all, the single image is hidden.
		if (useMultipleBadges && reward.badges.Length > 1)
		{
			GetElementByName("image").SetActive(false);
			GameObject content = GetElementByName("BadgeContent");
			GameObject image = content.GetElementByName("oneOfMany");
			reward.badges[0].ImageLoader.SetImage(image);
			for (int i = 1; i < reward.badges.Length; i++)
			{
				reward.badges[i].ImageLoader.SetImage(Instantiate(image, content.transform));
			}
		}
		else if(reward.badges.Length > 0)
        {
			reward.badges[0].ImageLoader.SetImage(GetElementByName("image"));
		}
		else
        {
			GetElementByName("image").SetActive(false);
		}
	}
}
