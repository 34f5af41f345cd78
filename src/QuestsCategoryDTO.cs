using System.Collections.Generic;

/// <summary>
/// One category of quests and the number of unvisited quests in it.
/// </summary>
public class QuestsCategoryDTO
{
	public string category;
	public int unvisited;
	public List<QuestDTO> quests;
}
