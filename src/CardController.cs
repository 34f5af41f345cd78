/*
 * Drives one prize card in the goldpack lottery. Its lock state picks sprites from GraphicsSystem,
 * with a second sprite set when the payments redesign flag is on; setItem shows the won reward and
 * OnSelected highlights the card.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardController : WindowComponent
{
	public void updateLock(bool isLocked)
	{
		var graphicsSystem = @_.GetSystem<GraphicsSystem>();

		bool isPaymentsRedesignOn = @_.Model.IsPaymentsRedesignOn;

		// Each of the three sprites has an old and a new variant, and the flag is read on every
		// call, so a flag change shows on the next updateLock.
		var lockedCard = isPaymentsRedesignOn ? graphicsSystem.LockedCardNew : graphicsSystem.LockedCard;
		var unlockedCard = isPaymentsRedesignOn ? graphicsSystem.UnlockedCardNew : graphicsSystem.UnlockedCard;
		var prizeCard = isPaymentsRedesignOn ? graphicsSystem.PrizeCardNew : graphicsSystem.PrizeCard;

		// Locked cards can't be tapped, and the item image gets the prize sprite whatever the lock
		// state.
		GetElementByName<Button>("qMark").interactable = !isLocked;		
		GetElementByName<Image>("qMark").sprite = AssetDownloader.GetSprite(isLocked ? lockedCard : unlockedCard);
		GetElementByName<Image>("item").sprite = AssetDownloader.GetSprite(prizeCard);
	}

	public void setItem(int id, int amount)
	{
		GetElementByName<RewardInfoSlot>("itemFrame").FillWithData(id, new ItemContextInfo(), false, amount);
	}

	public void OnSelected()
	{
		var selector = GetElementByName("cardSelector", true);
		// A card without a cardSelector child is left as it is instead of being activated.
		if(selector != null)
		{
			selector.SetActive(true);
		}
	}
}
