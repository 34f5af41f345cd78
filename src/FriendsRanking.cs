/*
 * Shows the player's friends ranking. A guest with no friends gets a connect-to-Facebook teaser
 * and an empty-list text instead. Otherwise the filtered friends fill the scroll list. Social
 * profiles are then requested, and each friend with a matching profile gets a name, photo, portal
 * id and level before the slots are redrawn.
 */
using System.Linq;

using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine;

public class FriendsRanking : WindowComponent
{
	internal void init()
	{
		// Both conditions must hold; a guest who already has friends skips the teaser and sees the
		// list.
		if(Model.Friends.Length == 0 && GetSystem<LoginSystem>().IsGuest())
		{
			new ConnectWithFacebookController(
				GetElementByName<InjectPrefab>("fbConnectButton").GetComponentFromInstance<ConnectWithFacebookView>(),
				GetLockit("loginWithFacebookLabel"),
				ConnectWithFacebookController.Action.ShowTeaser);
			GetElementByName<UnityEngine.UI.Text>("textNoFriends").text = GetLockit("fls.ranking.friends.empty");
			// Returning here leaves the Facebook part visible and the participant list empty.
			return;
		}
		else
			GetElementByName("fbConnectPart").SetActive(false);

		FriendDTO[] friends = Model.Friends.FilterDevPlayers();

		GetElementByName<SlotsWheel>("participantsContent").
			PopulateScroll<RankingBestFishSlot>(
		(index, slot) => {((RankingBestFishSlot)slot).FillWithData(friends[index], index);},
		               friends.Length
		);

		// Only the first 100 friends are asked for, so friends beyond that keep no social data.
		List<string> ids = new List<string>(friends.ToList().GetRange(0,Mathf.Min(100, friends.Length)).Select((person) => {return person.portalId;}));
		GetSystem<LoginSystem>().GetProfiles(ids).then( 
		                                       this,
		                                       (socialProfiles) => {
												// The reply can come after the window was hidden, in
												// which case it is ignored.
												if(gameObject != null && gameObject.activeSelf){

												for(int i = 0; i < friends.Length; ++i)
												{
													var match = socialProfiles.FirstOrDefault((t) => t.getId() == friends[i].portalId);
													if(match != null)
													{
														// A friend may have no social object yet, so one is
														// created before it is filled.
														if (friends[i].social == null) friends[i].social = new SocialPlayerProfile();
														friends[i].social.name = match.getName(); 
														friends[i].social.avatar = match.getPhotoURL(); 
														// The portal id is copied from the friend itself,
														// not from the matching profile.
														friends[i].social.portalId = friends[i].portalId; 
														friends[i].social.level = int.Parse(friends[i].level);
													}

													// This call sits inside the loop, so the slots are
													// redrawn once for each friend.
													GetElementByName<SlotsWheel>("participantsContent").UpdateSlots();													
												}
												}
		                                     });
	}
}
