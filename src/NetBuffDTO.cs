/// <summary>
/// Message payloads for the net fishing buff: start and end results, the price to end early and the
/// outcome of each caught fish, read by NetBuffSystem and the net fishing windows.
/// </summary>
public class EndNetFishingDTO
{
	public int fisheryId;
	public NetFishingOutcomesDTO fishingOutcome;
}

public class NetBuffDTO : BuffDTO
{
	public int friendsMaxCount;
	public int friendsCount;
	public bool bonus;
	public int minBonusFriendsCount;
}

/// <summary>
/// One caught fish; the catch list shows its fish id, weight, silver and experience gained.
/// </summary>
public class NetFishingOutcomeDTO
{
	public string message;
	public string type;
	public int typeId;
	public int serialNumber;
	public int difficulty;
	public double v1;
	public double v2;
	public double v3;
	public int t1;
	public int t2;
	public object tryAgainBanknotes;
	public object sonarMin;
	public object sonarMax;
	public bool sonarActive;
	public int fishId;
	public string fishName;
	public string fishImgUrl;
	public string fishBigImgUrl;
	public string fishDescription;
	public int fishWeight;
	public int gainedSilver;
	public int gainedExp;	
}

public class NetFishingOutcomesDTO
{
	public object bonus;
	public NetFishingOutcomeDTO[] outcomes;
}

/// <summary>
/// Price shown in the end-net popup's message and button.
/// </summary>
public class RequestEndNetFishingPriceDTO
{
	public int price;
}

public class StartNetFishingDTO {
	public bool status;
	public BuffsDTO buffStatus;
	public int fisheryId;
	public int timeToReady;
}
