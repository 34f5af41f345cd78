/*
 * Cost entry whose id and gold buyMoreTrophies sends when buying trophies.
 */
using UnityEngine;

public class NextTrophiesCostDTO
{
	public int id;
	public int limit;
	public int gold;
	public int xp;
}
