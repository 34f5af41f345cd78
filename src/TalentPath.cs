/*
 * Fills the talent path window with the header, the points widget and one TalentSlot per talent in
 * the path. Each slot is paired with the player's owned level for that talent, matched by
 * talentId. If a TalentPage window is open too, it is refreshed with the same points and owned
 * levels so both views agree.
 */
using UnityEngine;

public class TalentPath : WindowComponent
{
	public TalentPathDTO TalentPathDTO;

	internal void FillWithData(int yourTalentPoints, TalentPathDTO talentPathDTO, MineTalentLevelDTO[] mine, TalentResetDTO talentResetDTO)
	{
		GetElementByName<InjectPrefab>("fullscreen").GetComponentFromInstance<FullscreenWindow>().Init(talentPathDTO.name, this);

		TalentPathDTO = talentPathDTO;

		GetElementByName<InjectPrefab>("talentPointsAndInfo").GetComponentFromInstance<TalentPointsAndInfo>().Init(yourTalentPoints, new Pair<ButtonIcon, System.Action>(ButtonIcon.Info, ()=> {
			_.WindowsManager.OpenWindow<MessageWindow>().Init(GetLockit("fls.talent.talentPage.info.message"), GetLockit("fls.profile.page.name"));
		}));

		var contentSlots = GetElementByName<SlotsWheel>("swipeSlots");

		contentSlots.PopulateScroll<TalentSlot>((index, slot) =>
		{
			// The first entry with the same talentId is used. The value stays null when the player
			// has no level in that talent, and TalentSlot reads null as level 0.
			MineTalentLevelDTO mineTalent = null;
			foreach (var m in mine)
			{
				if (m.talentId == talentPathDTO.talents[index].talentId)
				{
					mineTalent = m;
					break;
				}
			}
			(slot as TalentSlot).Init(talentPathDTO.talents[index], yourTalentPoints, mineTalent);
		}, talentPathDTO.talents.Length);

		if (_.WindowsManager.GetWindow<TalentPage>() != null)
		{
			_.WindowsManager.GetWindow<TalentPage>().UpdateWith(yourTalentPoints, mine);
		}
	}
}
