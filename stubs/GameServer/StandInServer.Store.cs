// The game server stand-in's store requests, answered from the player's bag and the store content
// (content/5/1.json) or the config's ads rows: summon a hero (gacha), buy a hero for soul, crystal
// exchange, bag expansion, stamina restore, rewarded-ad reward and the in-app purchase receipt.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GalriVo.Inverse;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed partial class StandInServer
    {
        public const int ERROR_NOT_ENOUGH = 1025;
        public const int ERROR_BAG_FULL = 1026;
        public const int ERROR_NOT_OFFERED = 1027;
        public const int ERROR_ADS_COOL_DOWN = 1028;
        public const int ERROR_RECEIPT_REFUSED = 2305;
        /// <summary>The bag's growth and crystal price per expansion, and its top size (the client's).</summary>
        public const int BAG_EXPAND_STEP = 5, BAG_EXPAND_PRICE = 1, MAX_BAG_SIZE = 500;
        public const int STAMINA_RESTORE_PRICE = 1;
        /// <summary>The Android platform id of RequestReceiptVerify.</summary>
        public const int PLATFORM_GOOGLE = 2;

        /// <summary>The purchase orders already credited, of every player.</summary>
        private readonly HashSet<string> m_CreditedOrders = new HashSet<string>();

        private static StoreContent Store { get { return Content.Get<StoreContent>(1, ContentType.CONTENT_STORE); } }

        /// <summary>The heroes a gacha draws from: the content's units that a player puts in a team (a
        /// hero with a team cost; the monsters have none).</summary>
        public static List<UnitContent> GachaHeroes
        {
            get { return Content.All<UnitContent>(ContentType.CONTENT_UNIT).Where(u => u.unitTypeID == 1 && u.cost > 0).ToList(); }
        }

        /// <summary>Takes the price from the player's gold, soul or crystal; false, with the error reply, when it is short.</summary>
        private static bool Pay(Request request, uint gold, uint soul, uint crystal)
        {
            Player p = request.Player;
            if (p.Gold < gold || p.Soul < soul || p.Crystal < crystal)
            {
                request.Error(ERROR_NOT_ENOUGH, p.Crystal < crystal ? "Not enough crystal" : p.Gold < gold ? "Not enough gold" : "Not enough soul");
                return false;
            }
            p.Gold -= gold;
            p.Soul -= soul;
            p.Crystal -= crystal;
            return true;
        }

        private static bool HasRoom(Request request)
        {
            if (request.Player.Items.Count < request.Player.BagSize) return true;
            request.Error(ERROR_BAG_FULL, "The bag is full");
            return false;
        }

        /// <summary>Draws one of the gacha heroes for the gacha's price; a hero the bag holds already
        /// is paid out as its soul value instead.</summary>
        [Handles(2049)]
        private void RollHero(Request request)
        {
            uint id = request.Read<RequestGachaSchema>().GachaID;
            StoreGachaData gacha = Store.gachaList.Find(g => g.id == id && g.enabled && UIUtility.CheckStoreTrigger(g.trigger));
            if (gacha == null)
            {
                request.Error(ERROR_NOT_OFFERED, "No such gacha");
                return;
            }
            uint price = (uint)gacha.costValue;
            if (!HasRoom(request) || !Pay(request, gacha.costType == (int)ItemCurrencyType.GOLD ? price : 0, 0, gacha.costType == (int)ItemCurrencyType.CRYSTAL ? price : 0)) return;

            List<UnitContent> heroes = GachaHeroes;
            UnitContent hero = heroes[m_Random.Next(heroes.Count)];
            var result = new ReplyGachaResultSchema { ItemID = (uint)hero.baseContent.id };
            if (request.Player.Items.Any(i => i.ItemID == result.ItemID))
            {
                result.IsDuplicate = true;
                result.Soul = (uint)hero.unitPropertyData[0].sellSoul;
                request.Player.Soul += result.Soul;
            }
            else
            {
                AddItems(request, result.ItemID);
            }
            request.Add(PacketIDType.REPLY_GACHA_RESULT, result);
            AddCurrencies(request);
        }

        /// <summary>Buys the hero of that row of the store's unit list for its soul price (its sale price when it has one).</summary>
        [Handles(2050)]
        private void BuyWithSoul(Request request)
        {
            var buy = request.Read<RequestStoreBuySchema>();
            List<StoreUnitData> units = Store.unitList;
            StoreUnitData unit = buy.StoreIndex >= 0 && buy.StoreIndex < units.Count ? units[buy.StoreIndex] : null;
            if (unit == null || unit.id != buy.ItemID || !UIUtility.CheckStoreTrigger(unit.trigger))
            {
                request.Error(ERROR_NOT_OFFERED, "Not in the store");
                return;
            }
            if (!HasRoom(request) || !Pay(request, 0, (uint)(unit.onsale > -1 ? unit.onsale : unit.cost), 0)) return;
            AddItems(request, buy.ItemID);
            AddCurrencies(request);
        }

        /// <summary>Turns the row's crystal cost into its amount of soul (exchange type 1) or gold (2).</summary>
        [Handles(2051)]
        private void ExchangeCrystal(Request request)
        {
            var exchange = request.Read<RequestCrystalExchangeSchema>();
            StoreExchangeData row = Store.exchangeList.Find(e => e.id == exchange.ExchangeID && UIUtility.CheckStoreTrigger(e.trigger));
            if (row == null || (row.exchangeType != 1 && row.exchangeType != 2))
            {
                request.Error(ERROR_NOT_OFFERED, "No such exchange");
                return;
            }
            if (!Pay(request, 0, 0, (uint)row.cost)) return;
            if (row.exchangeType == 1) request.Player.Soul += (uint)row.amount;
            else request.Player.Gold += (uint)row.amount;
            request.Add(PacketIDType.REPLY_CRYSTAL_EXCHANGE, exchange);
            AddCurrencies(request);
        }

        [Handles(1029)]
        private void ExpandBag(Request request)
        {
            Player p = request.Player;
            if (p.BagSize >= MAX_BAG_SIZE)
            {
                request.Error(ERROR_NOT_OFFERED, "The bag is at its largest");
                return;
            }
            if (!Pay(request, 0, 0, BAG_EXPAND_PRICE)) return;
            p.BagSize = Math.Min(p.BagSize + BAG_EXPAND_STEP, MAX_BAG_SIZE);
            request.Add(PacketIDType.REPLY_BAG_EXPEND, new ReplyBagExpendSchema { Size = p.BagSize });
            AddCurrencies(request);
        }

        /// <summary>Fills the stamina up to the player's top for its crystal price.</summary>
        [Handles(259)]
        private void RestoreStamina(Request request)
        {
            Player p = request.Player;
            if (!Pay(request, 0, 0, STAMINA_RESTORE_PRICE)) return;
            p.Stamina = p.MaxStamina;
            p.StaminaRecoverStart = DateTime.UtcNow;
            request.Add(PacketIDType.NOTIFY_STAMINA_UPDATE, new ReplyUpdateStaminaSchema
            {
                Stamina = p.Stamina,
                StaminaRecoverStartTime = p.StaminaRecoverStart.ToString(TIME_FORMAT, System.Globalization.CultureInfo.InvariantCulture),
            });
            AddCurrencies(request);
        }

        /// <summary>Pays the reward of the config's ads row once its cool-down (minutes) has passed.</summary>
        [Handles(1281)]
        private void RewardAds(Request request)
        {
            uint id = request.Read<RequestAdRewardSchema>().AdID;
            ConfigContent config = Content.Get<ConfigContent>(1, ContentType.CONTENT_CONFIG);
            ConfigContent.AdsItem ads = config.adsList.Find(a => a.id == id && a.enabled);
            Player p = request.Player;
            if (ads == null)
            {
                request.Error(ERROR_NOT_OFFERED, "No such ad");
                return;
            }
            if (p.AdsCoolDownEnds.TryGetValue(ads.id, out DateTime ends) && DateTime.UtcNow < ends)
            {
                request.Error(ERROR_ADS_COOL_DOWN, "The ad's reward is cooling down");
                return;
            }
            p.AdsCoolDownEnds[ads.id] = DateTime.UtcNow.AddMinutes(ads.cooldown);
            var reward = new ReplyAdsRewardSchema { Gold = (uint)ads.reward.coin, Soul = (uint)ads.reward.soul };
            p.Gold += reward.Gold;
            p.Soul += reward.Soul;
            var items = ads.reward.itemList.SelectMany(i => Enumerable.Repeat((uint)i.id, i.amount)).ToArray();
            if (items.Length > 0) reward.Items.AddRange(AddItems(request, items));
            request.Add(PacketIDType.REPLY_ADS_REWARD, reward);
            AddCurrencies(request);
        }

        /// <summary>
        /// Credits the crystals of an Android in-app purchase once. The receipt is the purchase's JSON
        /// (base64), with no signature: it is taken only when Google Play has the order on record for
        /// its product and purchase token, as a server asks Google's purchase API, and when that order
        /// was not credited before. A made-up, pending or spent receipt is refused.
        /// </summary>
        [Handles(2304)]
        private void VerifyReceipt(Request request)
        {
            var receipt = request.Read<RequestReceiptVerifySchema>();
            JObject purchase = null;
            try
            {
                if (receipt.Platform == PLATFORM_GOOGLE)
                    purchase = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(receipt.ReceiptData ?? "")));
            }
            catch (Exception e) when (e is FormatException || e is Newtonsoft.Json.JsonException) { }
            string product = (string)purchase?["productId"], order = (string)purchase?["orderId"];
            StoreIAPData iap = Store.iapList.Find(i => i.productID.google == product && UIUtility.CheckStoreTrigger(i.trigger));
            if (iap == null || (int?)purchase["purchaseState"] != 0 || order == null
                || GooglePlayPurchases.OrderOf(product, (string)purchase["purchaseToken"]) != order || !m_CreditedOrders.Add(order))
            {
                request.Error(ERROR_RECEIPT_REFUSED, "The receipt was refused");
                return;
            }
            request.Player.Crystal += (uint)(iap.onsale == -1 ? iap.amount : iap.onsale);
            request.Add(PacketIDType.REPLY_RECEIPT_VERIFY, new ReplyReceiptVerifySchema { Success = true });
            AddCurrencies(request);
        }
    }
}
