// Stand-in for the game server: the shop (packages paid with gems, gold or honor; in-app purchase reservations) and coupons.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    /// <summary>An in-app purchase reserved by SET_BILLING_RESERVE. Only the platform's billing service
    /// (not rebuilt) could tell that it was paid: see Handlers_Shop.Pay.</summary>
    public class Reservation
    {
        public string Hashcode;
        public int UserIdx;
        public int PackageId;
        public bool Paid;
    }

    public static class Handlers_Shop
    {
        /// <summary>Per store: the reservations by hashcode, and the coupons each account has used.</summary>
        class State
        {
            public Dictionary<string, Reservation> Reservations = new Dictionary<string, Reservation>();
            public Dictionary<int, HashSet<string>> UsedCoupons = new Dictionary<int, HashSet<string>>();
        }

        static readonly ConditionalWeakTable<Store, State> states = new ConditionalWeakTable<Store, State>();

        static State Of(Store s) { return states.GetValue(s, x => new State()); }

        /// <summary>The reservations made so far (paid or not).</summary>
        public static IEnumerable<Reservation> Reservations(Store store)
        {
            lock (store) return Of(store).Reservations.Values.ToList();
        }

        /// <summary>
        /// What the platform's billing service would report to the game server once the player paid: the
        /// reserved package's goods go to the account. Nothing in the server or the start calls this: only
        /// a test's own code delivers a paid result. Returns false for an unknown or already paid reservation.
        /// </summary>
        public static bool Pay(Store store, string hashcode)
        {
            lock (store)
            {
                Reservation res;
                if (!Of(store).Reservations.TryGetValue(hashcode, out res) || res.Paid) return false;
                res.Paid = true;
                Give(store.ById(res.UserIdx), res.PackageId);
                return true;
            }
        }

        /// <summary>A package on sale now (seed shop_packages).</summary>
        static JToken Package(Request r, int id)
        {
            JToken p = Handlers_Start.Current(r, "shop_packages")[id.ToString()];
            if (p == null) throw new GameError((int)ResultCode.Error_Not_Enabled_Item, "This package is not on sale.");
            return p;
        }

        static JObject UserRefresh(Account a)
        {
            return new JObject { ["refreshlist"] = new JObject { ["refreshuserinfo"] = a.User.DeepClone() } };
        }

        /// <summary>Adds goods to the account as the game's Item_Type names them (seed shop_package_items, coupons).</summary>
        static void Add(Account a, Item_Type type, int count)
        {
            switch (type)
            {
                case Item_Type.Gold: a.Set("Gold", a.Int("Gold") + count); break;
                case Item_Type.Cash:        // paid gems
                    a.Set("ChargedCash", a.Int("ChargedCash") + count);
                    a.Set("Cash", a.Int("Cash") + count);
                    break;
                case Item_Type.FreeCash:
                    a.Set("FreeCash", a.Int("FreeCash") + count);
                    a.Set("Cash", a.Int("Cash") + count);
                    break;
                case Item_Type.Energy: a.Set("LeftEnergy", a.Int("LeftEnergy") + count); break;
                case Item_Type.Ticket: a.Set("LeftTicket", a.Int("LeftTicket") + count); break;
                case Item_Type.Honor: a.Set("HonorPoint", a.Int("HonorPoint") + count); break;
                case Item_Type.Hero_Inventory_Expand: a.Set("Cash_HeroInventorySize", a.Int("Cash_HeroInventorySize") + count); break;
                case Item_Type.Item_Inventory_Expand: a.Set("Cash_InventorySize", a.Int("Cash_InventorySize") + count); break;
                default: throw new GameError((int)ResultCode.Error_Not_Enabled_Item, "The stand-in cannot give " + type + ".");
            }
        }

        /// <summary>The package's goods (seed shop_package_items); the monthly pass gives a month of days.</summary>
        static void Give(Account a, int packageId)
        {
            if (packageId == (int)MSG_PACKAGE_ITEM_BUY.MONTH_PAY)
                a.Set("Left_MonthlyPay_Days", Math.Max(0, a.Int("Left_MonthlyPay_Days")) + 30);
            foreach (var row in (JObject)a.Store.Seed["shop_package_items"])
                if ((int)row.Value["Shop_Pacakage_Index"] == packageId)
                    Add(a, (Item_Type)(int)row.Value["Type"], (int)row.Value["Item_Count"]);
        }

        /// <summary>Takes the price; gems are spent free ones first.</summary>
        static void Charge(Account a, Item_Type payType, int cost)
        {
            switch (payType)
            {
                case Item_Type.Cash:
                    a.SpendCash(cost);
                    break;
                case Item_Type.Gold:
                    if (a.Int("Gold") < cost) throw new GameError((int)ResultCode.Error_Not_Enough_Gold, "Not enough gold.");
                    a.Set("Gold", a.Int("Gold") - cost);
                    break;
                case Item_Type.Honor:
                    if (a.Int("HonorPoint") < cost) throw new GameError((int)ResultCode.Error_Not_Enough_Honor, "Not enough honor.");
                    a.Set("HonorPoint", a.Int("HonorPoint") - cost);
                    break;
                default:
                    // real money goes through SET_BILLING_RESERVE and the store
                    throw new GameError((int)ResultCode.Error_Not_Enabled_Item, "This package is bought through the store.");
            }
        }

        /// <summary>Job 15: a package paid with gems, gold or honor, priced by the shop table.</summary>
        [Mode("SET_BUY_PACKAGE_ITEM")]
        static JToken BuyPackageItem(Request r)
        {
            Account a = r.Acc;
            int id = r.Int("shoppackageidx");
            JToken p = Package(r, id);
            Charge(a, (Item_Type)(int)p["PayType"], (int)p["Cost"]);
            Give(a, id);
            return UserRefresh(a);
        }

        /// <summary>Job 16: reserves a real-money package; the client hands pid and hashcode to the store.</summary>
        [Mode("SET_BILLING_RESERVE")]
        static JToken BillingReserve(Request r)
        {
            Account a = r.Acc;
            int id = r.Int("itemid");
            JToken p = Package(r, id);
            if ((int)p["PayType"] != (int)Item_Type.Money)
                throw new GameError((int)ResultCode.Error_Not_Enabled_Item, "This package is not sold for money.");
            var res = new Reservation { Hashcode = Guid.NewGuid().ToString("N"), UserIdx = a.UserIdx, PackageId = id };
            Of(r.Store).Reservations[res.Hashcode] = res;
            return new JObject { ["pid"] = p["PID"], ["hashcode"] = res.Hashcode };
        }

        /// <summary>Job 17: a coupon of seed coupons, once per account.</summary>
        [Mode("SET_RECV_COUPON")]
        static JToken RecvCoupon(Request r)
        {
            Account a = r.Acc;
            string code = r.Str("couponcode") ?? "";
            JToken rewards = code.Length > 0 ? r.Store.Seed["coupons"][code] : null;
            if (rewards == null) throw new GameError((int)ResultCode.Error_Not_Found_Reward, "This coupon code is not valid.");
            HashSet<string> used;
            if (!Of(r.Store).UsedCoupons.TryGetValue(a.UserIdx, out used)) Of(r.Store).UsedCoupons[a.UserIdx] = used = new HashSet<string>();
            if (!used.Add(code)) throw new GameError((int)ResultCode.Error_Not_Found_Reward, "This coupon has already been used.");
            foreach (JToken reward in rewards)
                Add(a, (Item_Type)(int)reward["Type"], (int)reward["Item_Count"]);
            return UserRefresh(a);
        }
    }
}
