using System;

/// <summary>
/// A countdown started from a number of seconds: new UnscaledTimer(seconds), then .time is the seconds
/// left (DTO setters: DayDTO, TrainingDataDTO, LotteryEvent, _2dxFX_SwirlBCG; MagazineEventOpenedContainer
/// keeps a nullable one, so it is a struct). Declared from its callers; not written yet.
/// </summary>
public struct UnscaledTimer
{
	public UnscaledTimer(int seconds)
	{
		throw new NotImplementedException();
	}

	public int time
	{
		get { throw new NotImplementedException(); }
	}
}
