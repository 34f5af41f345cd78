/*
 * Shows one talent's levels in a swipeable wheel. Init records the talent and the player's level
 * in it, sets the header and the points widget, clears the wheel's old children, then builds one
 * TalentLevelSlot per level through FillSlot. UpdateWith looks the level up again in a fresh list
 * of owned levels and reruns Init, so the whole wheel is rebuilt.
 */
using UnityEngine;
using System.Linq;

public class TalentPage : WindowComponent
{
	public TalentDTO ActualTalentDTO;

	private int TalentLevel;

	internal void Init(TalentDTO talentDTO, int talentPoints, int talentLevel)
	{
		ActualTalentDTO = talentDTO;

		TalentLevel = talentLevel;

		GetElementByName<InjectPrefab>("fullscreen").GetComponentFromInstance<FullscreenWindow>().Init(talentDTO.name, this);

		GetElementByName<InjectPrefab>("talentPointsAndInfo").GetComponentFromInstance<TalentPointsAndInfo>().Init(talentPoints, new Pair<ButtonIcon, System.Action>(ButtonIcon.Info, () =>
		{
			_.WindowsManager.OpenWindow<MessageWindow>().Init(GetLockit("fls.talent.oneTalent.info.message"));
		}));

		// Unity defers Destroy until the end of the frame, so childCount and GetChild(i) stay
		// stable while this loop removes every old slot.
		for (int i = 0; i < GetElementByName<SlotsWheel>("swipeSlots").contentPanel.childCount; i++)
		{
			Destroy(GetElementByName<SlotsWheel>("swipeSlots").contentPanel.GetChild(i).gameObject);
		}

		GetElementByName<SlotsWheel>("swipeSlots").PopulateScroll<TalentLevelSlot>(FillSlot, talentDTO.levels.Length);
	}

	private void FillSlot(int index, WindowElement slot)
	{
		// The status depends on where the index sits relative to TalentLevel. With TalentLevel 2,
		// indices 0 and 1 become YouHave, index 2 becomes YouCanPay and index 3 onward stays
		// Locked.
		var status = TalentLevelStatus.Locked;

		if (index < TalentLevel) status = TalentLevelStatus.YouHave;

		if (index == TalentLevel) status = TalentLevelStatus.YouCanPay;

		(slot as TalentLevelSlot).Init(ActualTalentDTO.levels[index], status, ActualTalentDTO.talentId);
	}

	internal void UpdateWith(int yourTalentPoints, MineTalentLevelDTO[] mine)
	{
		int talentLevel = 0;

		//assign only if mine contains an object with same talentId as in the talentPage defined object
		if (mine.Any(t => t.talentId == ActualTalentDTO.talentId)) talentLevel = mine.First(t => t.talentId == ActualTalentDTO.talentId).level;

		// With no matching entry the level stays 0, so the first slot becomes YouCanPay and the
		// rest are Locked.
		Init(ActualTalentDTO, yourTalentPoints, talentLevel);
	}
}
