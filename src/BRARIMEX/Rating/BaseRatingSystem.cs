/*
 * Decides whether to ask the player to rate the app. A Context subclass describes what triggered
 * the request and carries a minimum player level plus an extra check. RatingSystem builds a
 * LevelUp context on each level-up event, and other callers can pass their own context to
 * tryOpenWindow. The window opens only if the player has not rated yet, the context allows it, and
 * the main screen is in its default mode.
 */
using System;
using UnityEngine;
using BRARIMEX.Rating;

namespace BRARIMEX.Rating
{
	public class Context {

		public Context()
		{
		}

		/// <summary>
		/// Defaults to 0, so contexts that do not set it, such as Tournament and Goldpack, have no
		/// level requirement.
		/// </summary>
		public int minLevel;

		public class LevelUp:Context{
			public LevelUp()
			{
				minLevel = _.Model.MobileApi.minLevelOnLevelUp;
			}		
		}

		public class Tournament:Context{

			int Place;
			public Tournament(int place)
			{
				Place = place;
			}	
			internal override bool ShouldShowInner ()
			{
				// Only a first place qualifies; for example, place 2 returns false whatever the
				// player's level.
				return Place == 1;
			}
		}
		
		public class Goldpack:Context{}
		
		public class RecordFish:Context
		{
			public readonly CaughtFishDTO Fish;

			
			public RecordFish(CaughtFishDTO fish)
			{
				Fish = fish;
				minLevel = _.Model.MobileApi.minLevelOnRecordFish;
			}
			
			internal override bool ShouldShowInner ()
			{
				// Any one of the three record flags is enough.
				return Fish.isFishTypePlayerRecord || Fish.isFishTypeWorldRecord || Fish.isFishWeightPlayerRecord;
			}
		}

		/// <summary>
		/// Both parts must hold. For example, with minLevel 5 a level 4 player gets false before
		/// ShouldShowInner is called.
		/// </summary>
		internal bool ShouldShow()
		{
			return _.Model.Profile.level >= minLevel && ShouldShowInner();
		}
		
		internal virtual bool ShouldShowInner()
		{
			return true;
		}
		
		public override string ToString()
		{
			return String.Format("{1}: [ {0} ]", minLevel, this.GetType());	
		}
	}
}

public class RatingSystem : AGameSystem
{
	void Start()
	{
		// The event is static, so the handler is removed in OnDestroy to stop it being called on a
		// destroyed component.
		PlayerProfileSystem.onLevelUpEvent += PlayerProfileSystem_onLevelUpEvent;
	}

	void PlayerProfileSystem_onLevelUpEvent(LevelInfoDTO levelInfoDTO)
	{
		tryOpenWindow(new Context.LevelUp());
	}

	void OnDestroy()
	{
		PlayerProfileSystem.onLevelUpEvent -= PlayerProfileSystem_onLevelUpEvent;
	}

	public bool hasAlreadyRated()
	{
		return Model.MobileApi.ratedMobile;
	}

	public void tryOpenWindow(Context context)
	{
		if (!hasAlreadyRated() && context.ShouldShow() && MainScreenMode.current == MainScreenMode.defaultMode)
		{
			WindowsManager.OpenWindow<RatingWindow>();
		}
		else
		{
			// Logs why the window stayed closed, including the rated flag, which helps tell the
			// three conditions apart.
			Debug.Log("RatingWindow not opened. Context: " + context.GetType() + ", userLevel: " + Model.Profile.level + ", userRatedStatus: " + hasAlreadyRated());
		}
	}
}
