using System;
using UnityEngine;

/// <summary>
/// A countdown started from a number of seconds: new UnscaledTimer(seconds), then .time is the seconds
/// left, below 0 once over; it runs on unscaled time, so pausing the game does not stop it (DTO
/// setters: DayDTO, TrainingDataDTO, LotteryEvent, _2dxFX_SwirlBCG, and the countdowns in src/DTO;
/// MagazineEventOpenedContainer keeps a nullable one, so it is a struct).
/// </summary>
public struct UnscaledTimer
{
	private readonly float end;

	public UnscaledTimer(int seconds)
	{
		end = Time.unscaledTime + seconds;
	}

	public int time
	{
		get { return (int)Math.Ceiling(end - Time.unscaledTime); }
	}
}
