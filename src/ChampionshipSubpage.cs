/*
 * Base class for championship tab pages, each filled from a ChampionshipDTO.
 */
using UnityEngine;

public abstract class ChampionshipSubpage : WindowElement
{
	public abstract void FillWithData(ChampionshipDTO _championshipInfo);
}
