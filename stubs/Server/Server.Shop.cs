// Stand-in for the game's server: the shop, the backpack and gifts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        // The backpack (item id -> amount held) and the items one may give, from shop.json.
        private Dictionary<int, int> backpack;
        private JsonArray gifts;

        private Dictionary<int, int> Backpack
        {
            get { LoadShopData(); return backpack; }
        }

        private JsonArray Gifts
        {
            get { LoadShopData(); return gifts; }
        }

        private void LoadShopData()
        {
            if (backpack != null) return;
            JsonObject data = (JsonObject)Load("shop.json");
            backpack = ((JsonObject)data["backpack"]).ToDictionary(p => int.Parse(p.Key), p => (int)p.Value);
            gifts = (JsonArray)data["gifts"];
        }

        /// <summary>How many of the item the player holds.</summary>
        private int Held(int itemId)
        {
            int amount;
            return Backpack.TryGetValue(itemId, out amount) ? amount : 0;
        }

        // Adds to the backpack; the equipped item of that id shows the new amount.
        private void AddToBackpack(int itemId, int amount)
        {
            Backpack[itemId] = Held(itemId) + amount;
            foreach (string slot in new[] { "lastRod", "lastLine", "lastHook", "lastReel", "lastBait", "lastLure" })
            {
                var eq = player[slot] as JsonObject;
                if (eq != null && (int)eq["id"] == itemId) eq["amount"] = Held(itemId);
            }
        }

        /// <summary>Takes the amount out of the backpack; false (nothing taken) if the player holds fewer.</summary>
        private bool TakeFromBackpack(int itemId, int amount)
        {
            int held = Held(itemId);
            if (held < amount) return false;
            if (held == amount) Backpack.Remove(itemId);
            else Backpack[itemId] = held - amount;
            return true;
        }

        private JsonObject Shop
        {
            get { return (JsonObject)initialData["shop"]; }
        }

        private JsonObject ShopItem(int itemId)
        {
            return ((JsonArray)Shop["all"]).OfType<JsonObject>().FirstOrDefault(i => (int)i["id"] == itemId);
        }

        private static string StringArg(JsonArray args, int i)
        {
            return args.Count > i && args[i] != null ? args[i].ToString() : "";
        }

        // Takes the item's price in that currency, if it is sold for it and the player can pay.
        private bool PayFor(JsonObject item, string currency)
        {
            int price = item == null || item[currency] == null ? 0 : (int)item[currency];
            return price > 0 && Pay(currency, price);
        }

        // [itemId, currency, amount, ""] -> the player (BoughtDTO), or null when refused.
        [Handles("buy")]
        private JsonNode Buy(JsonArray args)
        {
            JsonObject item = ShopItem(IntArg(args, 0));
            if (!PayFor(item, StringArg(args, 1))) return WithPlayer(Repo(null));
            int itemId = (int)item["id"];
            AddToBackpack(itemId, Math.Max(1, IntArg(args, 2)));
            return WithPlayer(Repo(player.DeepClone()));
        }

        // The shop's categories with only the held items, a package's among them (empty
        // subcategories stay), and the held items by id and amount.
        [Handles("getBackpackNew")]
        private JsonNode GetBackpack(JsonArray args)
        {
            JsonArray maincats = (JsonArray)Shop["maincats"].DeepClone();
            foreach (JsonObject subcat in maincats.SelectMany(m => (JsonArray)m["subcats"]).Cast<JsonObject>())
            {
                subcat["items"] = new JsonArray(subcat["items"].AsArray().Select(i => (int)i).Concat(subcat["packages"].AsArray().Select(p => (int)p["id"])).Where(i => Held(i) > 0).Select(i => (JsonNode)i).ToArray());
                subcat["packages"] = new JsonArray();
            }
            JsonArray all = new JsonArray(Backpack.Select(p => (JsonNode)new JsonObject { ["id"] = p.Key, ["amount"] = p.Value }).ToArray());
            return Repo(new JsonObject { ["id"] = "backpack", ["maincats"] = maincats, ["categories"] = Shop["categories"].DeepClone(), ["promosets"] = new JsonArray(), ["all"] = all });
        }

        // The shop in the initial data marks the items the player holds.
        [SideFields]
        private void MarkHeldItems(string method, JsonObject reply)
        {
            if (method != "getInitialData") return;
            foreach (JsonObject item in reply["repository"]["shop"]["all"].AsArray().Cast<JsonObject>())
                item["inBackpack"] = Held((int)item["id"]) > 0;
        }

        // [fisheryId, itemId, currency, amount, ""]: pays and puts the boost in the backpack; answers
        // the fishery's boosts (BuffsDTO) with it started, or null when refused.
        [Handles("buyAndAddBuff")]
        private JsonNode BuyAndAddBuff(JsonArray args)
        {
            JsonObject item = ShopItem(IntArg(args, 1));
            if (!PayFor(item, StringArg(args, 2))) return Repo(null);
            AddToBackpack((int)item["id"], Math.Max(1, IntArg(args, 3)));
            return AddBuff(new JsonArray(IntArg(args, 0), (int)item["id"]));
        }

        // [shopId, itemId, 1, currency]: pays a package's price and adds its amount.
        [Handles("buyInShop")]
        private JsonNode BuyInShop(JsonArray args)
        {
            int itemId = IntArg(args, 1);
            string currency = StringArg(args, 3);
            JsonObject package = Shop["maincats"].AsArray().SelectMany(m => m["subcats"].AsArray()).SelectMany(s => s["packages"].AsArray())
                .Where(p => (int)p["id"] == itemId).Select(p => (JsonObject)p["packages"][0]).FirstOrDefault();
            JsonObject price = package == null ? null : package["prices"].AsArray().OfType<JsonObject>().FirstOrDefault(p => (string)p["currency"] == currency);
            bool success = price != null && Pay(currency, (int)price["value"]);
            if (success) AddToBackpack(itemId, (int)package["amount"]);
            return WithPlayer(Repo(new JsonObject { ["success"] = success }));
        }

        // A request to the club for strength boosts, shown in the club's chat; the player may ask
        // again in an hour.
        [Handles("sendClubGiftRequestMessage")]
        private JsonNode SendClubGiftRequest(JsonArray args)
        {
            JsonObject buff = player["clubPersonal"] == null ? null : player["clubPersonal"]["buff"] as JsonObject;
            if (buff != null) buff["request"] = new JsonObject { ["duration"] = 3600 };
            if (buff != null) ClubGiftRequest();
            return WithPlayer(Repo(new JsonObject { ["success"] = buff != null }));
        }

        // [portalId] -> the items one may give (GiftingDTO).
        [Handles("getAvailableGifts")]
        private JsonNode GetAvailableGifts(JsonArray args)
        {
            return Repo(new JsonObject { ["items"] = Gifts.DeepClone() });
        }

        // [personId, itemId]: a free gift, if the item is one of them.
        [Handles("sendGiftToSomeone")]
        private JsonNode SendGift(JsonArray args)
        {
            int itemId = IntArg(args, 1);
            return Repo(new JsonObject { ["success"] = Gifts.Any(g => (int)g == itemId) });
        }
    }
}
