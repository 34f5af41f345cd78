using UnityEngine;

/// <summary>
/// One trophy: the fish as a shop item, and its weight.
/// </summary>
public class TrophyDTO
{
	public ShopItemDTO fish;
	public int weight;
}
