/*
 * Fills the biggest-fish ranking list and then enriches it with social data. The list is filtered,
 * shown with one-based places, and its portal ids are sent to LoginSystem.GetProfiles. When
 * profiles come back, matching entries get a name, photo, portal id and level, and the slots are
 * redrawn.
 */
using System.Linq;

using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class BiggestFishRanking : WindowComponent
{
	internal void init(BestFishDTO[] properBestFishDTOs)
	{		
		properBestFishDTOs = properBestFishDTOs.FilterDevPlayers();

		GetElementByName<SlotsWheel>("participantsContent").
			PopulateScroll<RankingBestFishSlot>(
			(index, slot) => {((RankingBestFishSlot)slot).FillWithData(properBestFishDTOs[index], index + 1);},
			properBestFishDTOs.Length
		);

		List<string> ids = new List<string>(properBestFishDTOs.Select((person) => {return person.portalId;}));
		GetSystem<LoginSystem>().GetProfiles(ids).then( 
		this,
			(socialProfiles) => {
				// The profile reply can arrive after the window has been hidden, so nothing is
				// updated then.
				if(gameObject != null && gameObject.activeSelf){

					for(int i = 0; i < properBestFishDTOs.Length; ++i)
					{
						var match = socialProfiles.FirstOrDefault((t) => t.getId() == properBestFishDTOs[i].portalId);
						if(match != null)
						{
							properBestFishDTOs[i].social.name = match.getName(); 
							properBestFishDTOs[i].social.avatar = match.getPhotoURL(); 
							properBestFishDTOs[i].social.portalId = match.portalId; 
							// The level arrives as a string; int.Parse throws if it is not a plain
							// integer.
							properBestFishDTOs[i].social.level = int.Parse(properBestFishDTOs[i].level);
						}
					}

					GetElementByName<SlotsWheel>("participantsContent").UpdateSlots();
				}
			}
		);
	}
}
