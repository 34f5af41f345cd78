/*
 * Main blackjack event window. Init sets the fullscreen title and builds a top panel with the
 * background, two text lines for event score and chip balance, and three buttons. Podium requests
 * the rank and opens EventBlackjackRank, while Badge and ChipShop both request the event shop and
 * open a storage list. UpdateRooms then shows one BlackjackRoomSlot per room template, or an
 * empty-state message.
 */
using Assets.Scripts.Game.Extensions;
using Assets.Scripts.UI.Main;
using Assets.Scripts.UI.Brarimex;
using System;
using BRARIMEX;
using UnityEngine;
using UnityEngine.UI;

public class EventBlackjackMainConnector : WindowComponent
{
	public InjectPrefab panel;

	public SlotsWheel rooms;

	[SerializeField]
	private GameObject noRoomsInfo;

	public void Init(EventBlackjackDTO blackjackDTO)
	{
		this.GetElementByName<InjectPrefab>("bg", false).GetComponentFromInstance<FullscreenWindow>().Init(blackjackDTO.name, this, false);
		// The text lines are functions, so each call builds the text from the current score and
		// chip balance.
		new TopTextAndButtonView(this.panel.GetComponentFromInstance<TopTextAndButtonConnector>(), blackjackDTO.background, new Func<string>[]
		{
			() => _.GetSystem<LockitSystem>().GetLockit("fls.event.blackjack.score") + " <color=orange>" + blackjackDTO.scores.value + "</color>",
			() => _.GetSystem<LockitSystem>().GetLockit("fls.event.blackjack.resources") + " <color=orange>" + _.Model.Profile.Currencies.Get(Currency.Chip) + "</color>"
		}, new Pair<ButtonIcon, Action>[]
		{
			new Pair<ButtonIcon, Action>(ButtonIcon.Podium, delegate
			{
				_.Endpoints.SendAndRespond<BJRankDTO>(MessageType.GET_BLACKJACK_RANK_DTO, new object[]
				{
					blackjackDTO.id
				}, true, delegate(BJRankDTO rank)
				{
					_.WindowsManager.OpenWindow<EventBlackjackRank>(false).Init(rank, blackjackDTO.id);
				});
			}),
			new Pair<ButtonIcon, Action>(ButtonIcon.Badge, delegate
			{
				_.Endpoints.SendAndRespond<EventShopDTO>(MessageType.GET_BLACKJACK_SHOP, new object[]
				{
					blackjackDTO.id
				}, true, delegate(EventShopDTO shop)
				{
					_.GetSystem<ShopSystem>().eventShopId = shop.shop.id;
					// Badge opens the first subcategory of the first main category and ChipShop
					// the first subcategory of the second; the shop id is stored on ShopSystem
					// before either list opens.
					_.GetSystem<ShopSystem>().openStorageItemList(shop.shop.maincats[0].subcats[0], ShopSystem.LowerFieldsType.BLACKJACK);
				});
			}),
			new Pair<ButtonIcon, Action>(ButtonIcon.ChipShop, delegate
			{
				_.Endpoints.SendAndRespond<EventShopDTO>(MessageType.GET_BLACKJACK_SHOP, new object[]
				{
					blackjackDTO.id
				}, true, delegate(EventShopDTO shop)
				{
					_.GetSystem<ShopSystem>().eventShopId = shop.shop.id;
					_.GetSystem<ShopSystem>().openStorageItemList(shop.shop.maincats[1].subcats[0], ShopSystem.LowerFieldsType.BLACKJACK);
				});
			})
		});
		this.UpdateRooms(blackjackDTO.templates);
	}

	public void UpdateRooms(RoomTemplate[] template)
	{
		// Null and empty arrays both show the empty-state message.
		if (ArrayUtils.IsNullOrEmpty<RoomTemplate>(template))
		{
			this.noRoomsInfo.GetComponentInChildren<Text>(true).text = OftenUsedLockits.GetLockit("fls.event.blackjack.empty");
			this.noRoomsInfo.SetActive(true);
		}
		else
		{
			this.rooms.PopulateScroll<BlackjackRoomSlot>(delegate(int index, WindowElement we)
			{
				(we as BlackjackRoomSlot).Init(template[index]);
			}, template.Length, null);
		}
	}
}
