using UnityEngine;

/**
 * This class stores the Championship-related data.
 */
public class ChampionshipModel {
	/// <summary>
	/// Integer status codes 0 to 3 for championship availability.
	/// </summary>
	public const int STATUS_NOT_AVAILABLE = 0;
	public const int STATUS_AVAILABLE = 1;
	public const int STATUS_FINISHED = 2;
	public const int STATUS_NEXT_AVAILABLE = 3;
	
	public ChampionshipDTO championshipInfo;
}
