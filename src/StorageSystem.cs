/*
 * Runs the backpack and shop screens over a common storage base whose two virtual hooks open
 * subcategory and item-list windows. BackpackSystem caches the backpack and marks it dirty
 * whenever a message that may change it passes; opening a dirty backpack first requests a fresh
 * copy, and the reply handler stores it, records newly added ids and then opens the window.
 * ShopSystem opens shop windows and sends buy requests with the pressed button as payload,
 * remembering the bought id until the reply handler applies restrictions, marks the item owned and
 * raises OnBuySuccessfull. The DTO classes hold shop and backpack data, with item dictionaries
 * filled through the all setters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using BRARIMEX;


/// <summary>
/// Base for both storage screens; the hooks do nothing unless overridden.
/// </summary>
public class StorageSystem : AGameSystem{
    
    /// <summary>
    /// Set by BackpackSystem when a backpack reply arrives and passed to items that open the
    /// backpack.
    /// </summary>
    protected ShopModel storageModel;

	public virtual void openStorageSubcategories(ShopSubCategoryDTO[] shopSubcats, string title){}

	public virtual void openStorageItemList(ShopSubCategoryDTO subcat){}

}


// BACKPACK
public class BackpackSystem : StorageSystem {

	/// <summary>
	/// Ids that are new or whose amount grew in the last backpack reply, as computed by
	/// GetDiference.
	/// </summary>
	List<int> added = new List<int> ();
    
    /// <summary>
    /// Messages that may change the backpack contents; any of them marks the cached copy stale.
    /// </summary>
    readonly HashSet<MessageType> BackpackChangers = new HashSet<MessageType>(new[] { MessageType.GET_INITIAL_DATA, MessageType.START_FISHING, MessageType.REPEAT_FISHING, MessageType.START_NET_FISHING, MessageType.BUY});

    /// <summary>
    /// Sent with a GET_BACKPACK request and handed back to onBackpack, telling it whether to open
    /// the window and at which item.
    /// </summary>
    public class Payload {
        public BackpackItem item;
        public bool shouldOpen;
        public Payload(bool shouldOpen, BackpackItem item){
            this.shouldOpen = shouldOpen;
            this.item = item;
        }
    }

    public List<int> Added
    {
        get { return added; }
    }

	internal void EncourageToJoinClub()
	{
		var window = _.WindowsManager.OpenWindow<Backpack>( false );
		window.EncourageToJoinClub();
	}

    /// <summary>
    /// Receives every message type; it only marks the backpack dirty and never fetches.
    /// </summary>
    [SubscribeToAll]
    public void OnBackpack(MessageType mt, object msg, JS.Data json, object __ = null){
        if(BackpackChangers.Contains(mt)){
            _.Model.BackpackModel.IsDirty = true;
        }
    }
	
	/// <summary>
	/// With no backpack cached yet there is nothing to compare, so Added keeps its previous value.
	/// </summary>
	[SubscribeTo(typeof(BackpackDTO))]
	public void onBackpack(MessageType mt, BackpackDTO msg, JS.Data json, Payload payload)
    {
        if (_.Model.Backpack != null)
        {
            added = GetDiference(_.Model.Backpack, msg);
        }

		_.Model.Backpack = msg;
	    storageModel = _.Model.BackpackModel;
	    _.Model.BackpackModel.IsDirty = false;
        // When Equip is set, every newly added item is used once with the flag false, then Equip
        // is cleared so later replies use nothing.
        if (Equip)
        {
            foreach (var item in _.GetSystem<BackpackSystem>().Added)
            {
                var buff = _.Model.ShopModel.GetItemById(item);
                _.GetSystem<PlayerProfileSystem>().UseItem(buff, false);
            }
	        Equip = false;
        }
        // Replies requested without shouldOpen only refresh the cache.
        if(!payload.shouldOpen){
            return;
        }
		OpenBackpack(payload.item);
	}

    /// <summary>
    /// A dirty backpack is fetched first and the opening continues in onBackpack; otherwise the
    /// window opens from the cache and the flag is set dirty again, so the next open fetches a
    /// fresh copy.
    /// </summary>
    public void OpenBackpack(BackpackItem item = null){
	    if(_.Model.BackpackModel.IsDirty){
            GetBackpackDTO(item, true);    
	    }else{
            // With an item given, the item itself chooses the window to open.
            if(item != null) item.OpenBackpack(this, storageModel);
            else _.WindowsManager.OpenWindow<StorageMainCategories>(false).Init(_.Model.Backpack, this);
            _.Model.BackpackModel.IsDirty = true;
	    }
    }

	public void openItemList(string subCat, bool closeAfterBackClick){
		ShopSubCategoryDTO subcatDTO = _.Model.BackpackModel.GetShopSubCatById(subCat);
        // Keeps only items matching a fish type of the current fishery, in a copy: the backpack's
        // own subcategory keeps all its items.
        string[] fishTypes = _.Model.FisheryModel.GetFishery(_.GetSystem<FisherySystem>().CurrentFisheryId).fishType;
        List<int> a = new List<int>();
        foreach (var item_id in subcatDTO.items)
        {
            ShopItemDTO item = _.Model.ShopModel.GetItemById(item_id); 
            // Example: fishery types ['carp'] keep an item whose fishType includes 'carp' and drop
            // one listing only 'pike'.
            if (fishTypes.Any(ft => item.fishType.Contains(ft))){
                a.Add(item_id);
            }
        }
        subcatDTO = new ShopSubCategoryDTO { img_url = subcatDTO.img_url, mobileImg = subcatDTO.mobileImg, name = subcatDTO.name, description = subcatDTO.description, id = subcatDTO.id, items = a.ToArray(), packages = subcatDTO.packages };
        // closeAfterBackClick makes Back on the opened list close every window above the main
        // screen instead of only this one.
        if (closeAfterBackClick)
        {
            openStorageItemListClosedAfterBackClick(subcatDTO);
        }
        else
        {
            openStorageItemList(subcatDTO);
        }
    }

    /// <summary>
    /// The reply reaches onBackpack through its subscription together with the payload; onGetDTO is
    /// an extra callback on top of that.
    /// </summary>
    public void GetBackpackDTO(BackpackItem item = null, bool shouldOpenBackpack = false, bool showWaiting = true, Action<BackpackDTO> onGetDTO = null){
        _.Endpoints.Send<BackpackDTO>(MessageType.GET_BACKPACK, null, showWaiting, new Payload(shouldOpenBackpack, item), (dto) => { if (onGetDTO != null) { onGetDTO(dto); } });
    }

    public void openBackpackMainCategories()
    {
		OpenBackpack(null);
    }

    public override void openStorageItemList(ShopSubCategoryDTO subcat) {
		Backpack backpack = _. WindowsManager. OpenWindow<Backpack>( false );
		backpack. fillWithData( subcat );
	}

	public void openStorageItemListClosedAfterBackClick(ShopSubCategoryDTO subcat)
	{
	    Backpack backpack = _.WindowsManager.OpenWindow<Backpack>(false);
	    backpack.fillWithData(subcat);
	    backpack.closeOnBackClick = true;
	}

    public override void openStorageSubcategories(ShopSubCategoryDTO[] shopSubcats, string title){
		StorageSubCategories backpack = _. WindowsManager. OpenWindow<StorageSubCategories>( false );
		backpack. fillWithDTO( shopSubcats, this, title );
	}

    /// <summary>
    /// One-shot flag read by onBackpack: set it before a backpack reply to use whatever that reply
    /// adds.
    /// </summary>
    public bool Equip = false;

    /// <summary>
    /// Returns ids that are new or whose amount grew; removed or shrunk items are ignored. Example:
    /// old amounts {5: 2, 9: 4} and new {5: 3, 7: 1, 9: 1} give [5, 7].
    /// </summary>
    public static List<int> GetDiference(BackpackDTO oldBackpack, BackpackDTO newBackpack){
        List<int> addedIds = new List<int>();
        var oldItemsDictionary = oldBackpack.Items;
        var newItemDictionary = newBackpack.Items;
        foreach (var Item in newItemDictionary.Keys)
        {
            // Null entries in the new backpack are never reported.
            if (newItemDictionary[Item] != null) {
                if (!oldItemsDictionary.ContainsKey(Item) || oldItemsDictionary[Item] == null || 
                    oldItemsDictionary[Item].amount < newItemDictionary[Item].amount)
				{
                    addedIds.Add(Item);
                }    
            }
        }
        return addedIds;
    }
}

// backpack window
public class Backpack : WindowComponent {

    /// <summary>
    /// Kept so onGoToShopClick can open the shop subcategory with the same id.
    /// </summary>
    ShopSubCategoryDTO subcat;
    public bool closeOnBackClick;

    /// <summary>
    /// Pairs of shop item and owned amount, rebuilt by fillWithData; fillSlot reads it by slot
    /// index.
    /// </summary>
    List<Pair<ShopItemDTO, int>> storageItems = new List<Pair<ShopItemDTO, int>>();

    void fillSlot(int index, WindowElement slot){
        (slot as BackpackSlot).Init(storageItems[index].x, storageItems[index].y);
    }

    /// <summary>
    /// Hides both club panels and shows the join-club text over whatever the window holds.
    /// </summary>
    internal void EncourageToJoinClub(){
        GetElementByName("panelAskForClubBuffs", false).SetActive(false);
        GetElementByName("panelGoToShop", false).SetActive(false);
        GetElementByName<UnityEngine.UI.Text>("textCategoryName", false).text = GetLockit("fls.fishery.info.join_club");
    }

    public void fillWithData(ShopSubCategoryDTO subcat){
        GetElementByName("panelEncourageToJoinClub", false).SetActive(false);
        this.subcat = subcat;
        int[] itemIds = subcat.items;
        storageItems = new List<Pair<ShopItemDTO, int>>();
        foreach (int itemId in itemIds) {
            ShopItemDTO shopItem = _.Model.ShopModel.GetItemById(itemId);
            // Each listed id must exist in the backpack model, since its amount is read directly.
            ShopItemDTO backpackItem = _.Model.BackpackModel.GetItemById(itemId);
            storageItems.Add(new Pair<ShopItemDTO, int>(shopItem, backpackItem.amount));
        }
        // Sorted by weightLimit descending: limits 2, 10 and 5 become 10, 5, 2.
        storageItems = storageItems.OrderBy(t => -t.x.weightLimit).ToList();
        GetElementByName<UnityEngine.UI.Text>("textCategoryName", false).text = subcat.name;
        GetComponent<SlotsWheel>().PopulateScroll<BackpackSlot>(fillSlot, storageItems.Count, null);
        // The ask-for-bonus panel is meant only for an empty club-strength subcategory, and the
        // go-to-shop panel for every other subcategory.
        bool askForClubBuffs = storageItems.Count == 0 && subcat.id == BuffTypeExtension.GetIdForBackpack(BuffType.clubStrength);
        GetElementByName("panelAskForClubBuffs", false).SetActive(askForClubBuffs);
        GetElementByName("panelGoToShop", false).SetActive(subcat.id != BuffTypeExtension.GetIdForBackpack(BuffType.clubStrength));
        // Outside a club the ask panel is hidden whatever was decided above, and the request check
        // is skipped.
        if (!_.Model.Profile.IsInClub()) {
            GetElementByName("panelAskForClubBuffs", false).SetActive(false);
            return;
        }
        if (askForClubBuffs) {
            var request = _.Model.Profile.clubPersonal.buff.request;
            // A pending request has a positive duration; the ask button is swapped for a
            // countdown, and the button returns when the timer ends.
            bool alreadyAsked = request != null && request.duration > 0;
            GetElementByName("askForBonusButton", false).SetActive(!alreadyAsked);
            GetElementByName("alreadyAskedForBonus", false).SetActive(alreadyAsked);
            if (alreadyAsked) {
                var timer = GetElementByName<TimerComponent>("alreadyAskedTimerComponent", false);
                timer.initAndStart(request.duration, null, true);
                timer.onEnd += () => {
                    GetElementByName("alreadyAskedForBonus", false).SetActive(false);
                    GetElementByName("askForBonusButton", false).SetActive(true);
                };
            }
        }
    }

    public void onGoToShopClick(){
        _.GetSystem<ShopSystem>().openStorageItemList(_.Model.ShopModel.GetShopSubCatById(subcat.id));
    }

    public void askForClubBonusesClick(){
        // After the server confirms, both backpack windows close and the backpack reopens at the
        // club-strength buff, so the panels show the new request.
        _.Endpoints.SendAndRespond<SuccessDTO>(MessageType.SEND_CLUB_GIFT_REQUEST_MESSAGE, new object[] { string.Empty }, true, (msg) => {
            _.WindowsManager.CloseWindow<Backpack>();
            _.WindowsManager.CloseWindow<StorageMainCategories>();
            _.GetSystem<BackpackSystem>().OpenBackpack(new BuffItem(BuffType.clubStrength));
        });
    }

    public void onJoinClubClick(){
        _.GetSystem<ClubSystem>().OpenClubWindow(new ClubWindowOpenContextMe(), 0);
        _.WindowsManager.CloseWindow<Backpack>();
    }

    /// <summary>
    /// Lists opened with closeOnBackClick return straight to the main screen.
    /// </summary>
    public override void onBackClick(){
        if (closeOnBackClick) {
            _.WindowsManager.CloseAllAbove<MainScreenWindow>();
        } else {
            _.WindowsManager.CloseWindow(this, false);
        }
    }
}

// backpack slot
public class BackpackSlot : WindowElement {

    ShopItemDTO ItemDTO;
    int Amount;
    public GameObject Btn;

    /// <summary>
    /// An amount of 0 or less falls back to the DTO's own amount; the pointer marks the item last
    /// equipped in its equipment slot, and items of type 'wzmacniacz' get no button.
    /// </summary>
    public void Init(ShopItemDTO itemDTO, int amount = 0){
        SetLockits();
        ItemDTO = itemDTO;
        Amount = amount > 0 ? amount : itemDTO.amount;
        GetElementByName<UnityEngine.UI.Text>("textQuantity", false).text = Amount.ToString();
        Equipment equipment = Equipment.TypeOfItem(ItemDTO);
        ShopItemDTO lastEquipped = null;
        if (equipment != null) {
            lastEquipped = _.Model.Profile.getLastEq(equipment.profileField);
        }
        GetElementByName("pointer", false).SetActive(lastEquipped != null && lastEquipped.id == ItemDTO.id);
        GameObject icon = GetElementByName("icon", false);
        _.TextureManager.SetTexture(icon, itemDTO.img_url);
        if (itemDTO.type == "wzmacniacz") {
            Btn.SetActive(false);
        }
    }

    public int getID(){
        return ItemDTO.id;
    }

    public void onItemInfoClick(){
        _.WindowsManager.OpenWindow<ShopItemInfo>(false).Init(ItemDTO, new ItemContextInfo(), false, null, Amount, true);
    }

    /// <summary>
    /// Passes true, where the automatic use in BackpackSystem.onBackpack passes false.
    /// </summary>
    public void onUseBtnClick(){
        _.GetSystem<PlayerProfileSystem>().UseItem(ItemDTO, true);
    }
}

// backpack DTO
public class BackpackDTO : ShopDTO {
    /// <summary>
    /// Opposite name filter to ShopDTO.all: only entries without a name are kept, and duplicate ids
    /// are dropped silently, the first one winning.
    /// </summary>
    public override ShopItemDTO[] all {
        set {
            foreach (var item in value) {
                if (Items.ContainsKey(item.id)) {
                    continue;
                }
                if (item.name != null) {
                    continue;
                }
                Items.Add(item.id, item);
            }
        }
    }
}



// STORAGE
// storage CategoryDTO
public class ShopCategoryDTO {
    public string img_url;
    public string mobileImg;
    public string name;
    public string description;
    public ShopSubCategoryDTO[] subcats;
    public string id;

    /// <summary>
    /// Lazily yields the ids of all subcategories in order; an id listed in two subcategories comes
    /// out twice.
    /// </summary>
    public IEnumerable<int> items {
        get {
            foreach (ShopSubCategoryDTO subcat in subcats) {
                foreach (int id in subcat.items) {
                    yield return id;
                }
            }
        }
    }
}

// storage SubCategoryDTO
public class ShopSubCategoryDTO {
    public string img_url;
    public string mobileImg;
    public string name;
    public string description;
    public string id;
    public int[] items;
    public PackagesDTO[] packages;

    /// <summary>
    /// Type of the first item, or null for an empty subcategory; that item must exist in the shop
    /// model.
    /// </summary>
    public string pseudoType {
        get {
            return items.Length == 0 ? null : _.Model.ShopModel.GetItemById(items [0]).type; 
        }
    }
}

public class PackagePriceDTO
{
    public string currency;
    public int value;
    /// <summary>
    /// The @ lets the field use the keyword base as its name.
    /// </summary>
    public int @base;
}

public class PackageDTO
{
    public int amount;
    public PackagePriceDTO[] prices;
}

public class PackagesDTO
{
    public int id;
    public PackageDTO[] packages;
}

public class ShopSystem : StorageSystem {
    
    public delegate void _OnBuySuccessfull(BuyButtonComponent buyBtn);
	public static event _OnBuySuccessfull OnBuySuccessfull;

    public string eventShopId;

    /// <summary>
    /// Per-item counts created on first access; onBuy lowers an item's count by one after each
    /// successful buy, and items without an entry are left alone.
    /// </summary>
    Dictionary<int, int> restrictions;
    public Dictionary<int, int> Restrictions {
        get {
            if (restrictions == null) {
                restrictions = new Dictionary<int, int>();
            }
            return restrictions;
        }
    }
    
    /// <summary>
    /// Id of the item in the latest buy request; onBuy reads it and resets it to -1.
    /// </summary>
    int lastBoughtItemId = -1;

    public void OpenShopMainCategories(){
		ShopMainCategories shopMain = _. WindowsManager. OpenWindow<ShopMainCategories>( false );
		shopMain. Init( _.InitialData.shop, this );
	}

	public void openStorageItemList(ShopSubCategoryDTO subcat, LowerFieldsType type){
		Shop shop = _. WindowsManager. OpenWindow<Shop>( false );
		shop.FillWithData(subcat, type);
	}

	public override void openStorageItemList(ShopSubCategoryDTO subcat){
		openStorageItemList(subcat, LowerFieldsType.STANDARD);	
	}

	public override void openStorageSubcategories(ShopSubCategoryDTO[] shopSubcats, string title){
		ShopSubCategories shopSubcat = _. WindowsManager. OpenWindow<ShopSubCategories> ( false );
		shopSubcat. fillWithDTO( shopSubcats, this, title );
	}
	
	/// <summary>
	/// Opens item info only when the profile level reaches reqLevel; otherwise a message with the
	/// localized texts and the required level, so the returned window may be of either type.
	/// </summary>
	public WindowComponent OpenItemInfo(ShopItemDTO itemDTO, ItemContext context, bool addBuffIfPossible = false, FisheryDTO fisheryToChangeAfterBuy = null){
		WindowComponent w;
	    if (_.Model.Profile.level >= itemDTO.reqLevel)
	    {
	        w = _.WindowsManager.OpenWindow<ShopItemInfo>(false);
	        ((ShopItemInfo)w).Init(itemDTO, context, addBuffIfPossible, fisheryToChangeAfterBuy, itemDTO.amount);
	    }
	    else
	    {
            w = _.WindowsManager.OpenWindow<MessageSmallWindow>(false);
	        ((MessageSmallWindow)w).Init(GetSystem<LockitSystem>().GetLockit("facepalmContentnotEnoughLevel") + ". " + GetSystem<LockitSystem>().GetLockit("reqLevelText") + " " + itemDTO.reqLevel);
	    }	
	    return w;
	}

    public WindowComponent OpenPackageInfo(ShopItemDTO itemDTO, PackagesDTO package, ItemContext context, bool addBuffIfPossible = false, FisheryDTO fisheryToChangeAfterBuy = null)
    {
        WindowComponent w;
        if (_.Model.Profile.level >= itemDTO.reqLevel)
        {
            w = _.WindowsManager.OpenWindow<ShopPackageInfo>(false);
            ((ShopPackageInfo)w).Init(itemDTO, eventShopId, package, context, addBuffIfPossible, fisheryToChangeAfterBuy, itemDTO.amount);
        }
        else
        {
            w = _.WindowsManager.OpenWindow<MessageSmallWindow>(false);
            ((MessageSmallWindow)w).Init(GetSystem<LockitSystem>().GetLockit("facepalmContentnotEnoughLevel") + ". " + GetSystem<LockitSystem>().GetLockit("reqLevelText") + " " + itemDTO.reqLevel);
        }
        return w;
    }

    /// <summary>
    /// Buff items with AddBuffIfPossible go through buy-and-add; everything else is a plain BUY
    /// paid in the button's editor currency. The button travels as payload to the reply handlers.
    /// </summary>
    public void buyItem(BuyButtonComponent buyBtn){
		ShopItemDTO itemDTO = buyBtn.ItemComponent.ItemDTO;
		var currency = Currency.GetCurrency (buyBtn.editorCurrency);
		lastBoughtItemId = itemDTO.id;
		if (buyBtn.AddBuffIfPossible && _.Model.BuffsModel.isBuff(itemDTO))
		{
		    buyAndUseBuff(buyBtn); 
		}
		else
		{
            _.Endpoints.Send(MessageType.BUY, new object[] { itemDTO.id, currency.Id, itemDTO.amount, string.Empty }, true, buyBtn, null); 
		}          
	}

    /// <summary>
    /// Targets FisheryToChange when set, else the profile's last fishery, and pays in the item's
    /// main currency.
    /// </summary>
    private static void buyAndUseBuff(BuyButtonComponent buyBtnComponent)
    {
		var fisheryDtoToChange = buyBtnComponent.FisheryToChange;
        ShopItemDTO itemDTO = buyBtnComponent.ItemComponent.ItemDTO;
		var fisheryId = fisheryDtoToChange != null ? fisheryDtoToChange.id : _.Model.Profile.lastFisheryId;
        _.Endpoints.Send(MessageType.BUY_AND_ADD_BUFF, new object[] { fisheryId, itemDTO.id, buyBtnComponent.ItemComponent.ItemDTO.GetMainCurrency(false).Id, itemDTO.amount, string.Empty }, true, buyBtnComponent, null);
    }

    [SubscribeTo(typeof(BuffsDTO))]
    void onBuyAndUseBuff(MessageType mt, BuffsDTO msg, JS.Data json, BuyButtonComponent buyBtn)
    {
        // BuffsDTO replies to other messages are ignored here.
        if (mt.Equals(MessageType.BUY_AND_ADD_BUFF))
        {
	        if (OnBuySuccessfull != null) {
	            OnBuySuccessfull(buyBtn);
	        }
		}
    }

    [SubscribeTo(typeof(ShopDTO))]
    void onShopUpdate(MessageType mt, ShopDTO msg, JS.Data json, object __) {
        // The shop is replaced only once initial data already holds one.
        if (_.InitialData == null || _.InitialData.shop == null) { return; }
        _.InitialData.shop = msg;
    }

    /// <summary>
    /// When false, no bought-item window opens after a purchase.
    /// </summary>
    public bool askIfUseAfterBuy = true;
	public void openShopItemBoughtInfo(BuyButtonComponent buyBtn){
		if (askIfUseAfterBuy) {
			ShopItemBoughtInfo info = _.WindowsManager.OpenWindow<ShopItemBoughtInfo>(false);
			info.fillWithData(buyBtn.ItemComponent.ItemDTO);
		}
	}

    [SubscribeTo(typeof(BoughtDTO))]
    void onBuy(MessageType mt, BoughtDTO msg, JS.Data json, BuyButtonComponent buyBtn) {
        // lastBoughtItemId is used for the restriction count and ownership before it is reset to
        // -1.
        if (msg != null) {
            if (Restrictions.ContainsKey(lastBoughtItemId)) {
                Restrictions[lastBoughtItemId]--;
            }
            ShopItemDTO itemDTO = _.Model.ShopModel.GetItemById(lastBoughtItemId);
            itemDTO.inBackpack = true;
            lastBoughtItemId = -1;
            
            // An open shop window redraws its slots so the new ownership shows.
            Shop shop = _.WindowsManager.GetWindow<Shop>();
            if (shop != null) {
                shop.UpdateSlots();
            }
            openShopItemBoughtInfo(buyBtn);
            if (OnBuySuccessfull != null) {
                OnBuySuccessfull(buyBtn);
            }
            Debug.LogFormat("Bought item {0}", buyBtn.ItemComponent.ItemDTO.name);
            if(itemDTO.type == "magazine"){
                MagazinesSystem.ReportBought();
            }
        }
    }
    
    public enum LowerFieldsType {
        STANDARD,
        PROMOTION,
        KNOWLEDGE,
        BLACKJACK
    }
}



// storage object
public class BoughtDTO : ProfileDTO {
}

// shop DTO
public class ShopCategoryInfoDTO {
    public bool backpackSingle;
	public string type;
}

// shop DTO
public class ShopDTO {
	public string id;
	
    public ShopCategoryDTO[] maincats;
    public ShopCategoryInfoDTO[] categories;
    public object[] promosets;
    
    public Dictionary<int, ShopItemDTO> Items = new Dictionary<int, ShopItemDTO>();
    
    public virtual ShopItemDTO[] all {
        set {
            foreach (var item in value) {
                if (Items.ContainsKey(item.id)) {
                    Debug.LogWarning("Item (" + item + ") is already added.");
                    continue;
                }
                if (item.name == null) {
                    Debug.LogWarning("Trying to add empty item: " + item);
                    continue;
                }
                Items.Add(item.id, item);
            }
        }
    }
}





// COMPONENTS
// buy button
public class BuyButtonComponent : WindowElement {
    public Currency.EditorCurrency editorCurrency;
    public ItemComponent ItemComponent;
    public FisheryDTO FisheryToChange;
    public bool AddBuffIfPossible = false;

    /// <summary>
    /// The affordability check only decides whether the two fields are stored: an affordable buy
    /// records addBuffIfPossible and fisheryToChange, otherwise buyItem runs with the values left
    /// from before.
    /// </summary>
    public void buy(FisheryDTO fisheryToChange = null, bool addBuffIfPossible = false) {
        if (ItemComponent.ItemDTO == null) {
            throw new Exception("itemDTO is null! Set itemDTO in itemComponent.");
        }
		if( _.Model.Profile.GetAmount( ItemComponent.ItemDTO.GetMainCurrency(false) ) >= ItemComponent.ItemDTO.Worth( ItemComponent.ItemDTO.GetMainCurrency(false) ) ){
			this.AddBuffIfPossible = addBuffIfPossible;
			FisheryToChange = fisheryToChange;
			_.GetSystem<ShopSystem>().buyItem(this);
		}else{
			_.GetSystem<ShopSystem>().buyItem(this);
		}
	}

}

//item component
public class ItemComponent : MonoBehaviour {
    public ShopItemDTO ItemDTO;

	/// <summary>
	/// Returns itself so setup calls can be chained.
	/// </summary>
	public ItemComponent Init(ShopItemDTO itemDTO){
		ItemDTO = itemDTO;
		return this;
	}
}
