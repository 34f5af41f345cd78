/*
 * One talent tile in a path. Init stores the talent, the player's points and the owned level, then
 * sets the icon, name, description and level stars. openTalentLevelSlots opens TalentPage with
 * those stored values, so Init must have run first.
 */
using System.Collections.Generic;
using UnityEngine.UI;

public class TalentSlot : WindowElement
{
	private TalentDTO TalentDTO;
	private int PlayerTalentPoints;
	private int TalentLevel;

	public void Init(TalentDTO talentDTO, int playerTalentPoitns, MineTalentLevelDTO mineTalent)
	{
		this.TalentDTO = talentDTO;
		this.PlayerTalentPoints = playerTalentPoitns;
		// A null mineTalent means the player has no level in this talent yet, which is treated as
		// level 0.
		this.TalentLevel = mineTalent != null ? mineTalent.level : 0;

		_.TextureManager.SetTexture(GetElementByName<Image>("panelTalentIcon"), talentDTO.img);

		var fullStars = new List<Image>();

		fullStars.Add(GetElementByName<Image>("panelTalentStarFull1"));
		fullStars.Add(GetElementByName<Image>("panelTalentStarFull2"));
		fullStars.Add(GetElementByName<Image>("panelTalentStarFull3"));
		fullStars.Add(GetElementByName<Image>("panelTalentStarFull4"));
		fullStars.Add(GetElementByName<Image>("panelTalentStarFull5"));

		// Only five star images exist, so talentDTO.levels.Length must not exceed five. Stars
		// below the level are shown: level 3 of 5 enables stars one to three and hides four and
		// five. Stars past levels.Length are left untouched.
		for (int i = 0; i < talentDTO.levels.Length; i++)
		{
			fullStars[i].enabled = i < TalentLevel;
		}

		GetText("textTalentName").text = talentDTO.name;
		GetElementByName("textNextLevel").SetActive(false);
		GetText("textNextLevelDescription").text = talentDTO.description;
	}

	public void openTalentLevelSlots()
	{
		_.WindowsManager.OpenWindow<TalentPage>().Init(this.TalentDTO, PlayerTalentPoints, TalentLevel);
	}
}
