// Stand-in for the game server: friends (recommended players, search, requests, accept/deny, energy gifts by mail, delete).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    /// <summary>
    /// Other players are the accounts the store holds. A request is kept on both sides: the sender's
    /// InviteIds (GET_FRIEND_REQUEST_ARR invitelist) and the receiver's RequestIds (requestlist);
    /// accepting makes each the other's friend. seed.json's "friends" section holds the limits.
    /// </summary>
    static class Handlers_Friend
    {
        static int Setting(Request r, string field) { return (int)r.Store.Seed["friends"][field]; }

        /// <summary>The friend as a's friend list shows it (TableItem_Friend): when a may send energy again.</summary>
        internal static JObject Record(Account a, Account friend)
        {
            JObject rec = friend.FriendRecord(Friend_Status.HandShake_Friend);
            DateTime sent;
            if (a.EnergySent.TryGetValue(friend.UserIdx, out sent)) rec["Time_Send_Energy"] = Server.Time(sent.Date.AddDays(1));
            return rec;
        }

        static JToken IntsOrNull(IEnumerable<int> ids) { return ids.Any() ? new JArray(ids) : null; }   // [] would reach the client as object[]

        static JObject RequestArr(Account a)
        {
            return new JObject { ["invitelist"] = IntsOrNull(a.InviteIds), ["requestlist"] = IntsOrNull(a.RequestIds) };
        }

        static JObject Players(IEnumerable<Account> players, Friend_Status status)
        {
            var o = new JObject();
            foreach (Account p in players) o[p.UserIdx.ToString()] = p.FriendRecord(status);
            return o;
        }

        /// <summary>The other player named by the request's field; refused when there is none or it is the player.</summary>
        static Account Other(Request r, string field)
        {
            Account other = r.Store.ById(r.Int(field));
            if (other == null || other == r.Acc) throw new GameError((int)ResultCode.Error_Null, "no such player");
            return other;
        }

        static JObject Refreshed(JObject refreshlist) { return new JObject { ["refreshlist"] = refreshlist }; }

        /// <summary>Players to befriend: every other account not yet a friend, the latest logged in first.</summary>
        [Mode("GET_FRIEND_RECOMMEND_LIST")]
        static JToken GetFriendRecommendList(Request r)
        {
            Account a = r.Acc;
            return Players(r.Store.Accounts.Values.Where(p => p != a && !a.FriendIds.Contains(p.UserIdx))
                .OrderByDescending(p => p.LastLogin).ThenBy(p => p.UserIdx).Take(Setting(r, "recommend_count")), Friend_Status.None);
        }

        /// <summary>Other players, not yet friends, whose nickname holds the text searched.</summary>
        [Mode("GET_FRIEND_FIND_LIST")]
        static JToken GetFriendFindList(Request r)
        {
            Account a = r.Acc;
            string name = (r.Str("nickname") ?? "").Trim();
            return Players(r.Store.Accounts.Values.Where(p => p != a && !a.FriendIds.Contains(p.UserIdx) && name.Length > 0
                && p.Name.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0), Friend_Status.None);
        }

        /// <summary>The requests received (isrequest 1), with both id lists.</summary>
        [Mode("GET_FRIEND_REQUEST_LIST")]
        static JToken GetFriendRequestList(Request r)
        {
            Account a = r.Acc;
            return new JObject { ["refreshfriendrequestlist"] = Players(a.RequestIds.Select(r.Store.ById).Where(p => p != null), Friend_Status.YourInvite),
                ["refreshfriendrequestarr"] = RequestArr(a) };
        }

        [Mode("SET_FRIEND_REQUEST")]
        static JToken SetFriendRequest(Request r)
        {
            Account a = r.Acc, other = Other(r, "frienduseridx");
            if (a.FriendIds.Contains(other.UserIdx)) throw new GameError((int)ResultCode.Error_DontKnow, "already friends");
            if (a.InviteIds.Contains(other.UserIdx)) throw new GameError((int)ResultCode.Error_DontKnow, "the request was already sent");
            if (a.FriendIds.Count >= Setting(r, "max_friends")) throw new GameError((int)ResultCode.Error_DontKnow, "your friend list is full");
            a.InviteIds.Add(other.UserIdx);
            other.RequestIds.Add(a.UserIdx);
            return Refreshed(new JObject { ["refreshfriendrequestarr"] = RequestArr(a) });
        }

        [Mode("SET_FRIEND_ALLOW")]
        static JToken SetFriendAllow(Request r)
        {
            Account a = r.Acc, other = Other(r, "frienduseridx");
            if (!a.RequestIds.Contains(other.UserIdx)) throw new GameError((int)ResultCode.Error_Null, "no request from that player");
            int max = Setting(r, "max_friends");
            if (a.FriendIds.Count >= max) throw new GameError((int)ResultCode.Error_DontKnow, "your friend list is full");
            if (other.FriendIds.Count >= max) throw new GameError((int)ResultCode.Error_DontKnow, "that player's friend list is full");
            foreach (Account[] pair in new[] { new[] { a, other }, new[] { other, a } })
            {
                pair[0].RequestIds.Remove(pair[1].UserIdx);
                pair[0].InviteIds.Remove(pair[1].UserIdx);
                pair[0].FriendIds.Add(pair[1].UserIdx);
            }
            return Refreshed(new JObject { ["refreshfriendlist"] = new JObject { [other.UserIdx.ToString()] = Record(a, other) },
                ["refreshfriendrequestarr"] = RequestArr(a) });
        }

        [Mode("SET_FRIEND_DENY")]
        static JToken SetFriendDeny(Request r)
        {
            Account a = r.Acc, other = Other(r, "frienduseridx");
            if (!a.RequestIds.Remove(other.UserIdx)) throw new GameError((int)ResultCode.Error_Null, "no request from that player");
            other.InviteIds.Remove(a.UserIdx);
            return Refreshed(new JObject { ["refreshfriendrequestarr"] = RequestArr(a) });
        }

        /// <summary>Energy to a friend once a day; it arrives in the friend's mailbox.</summary>
        [Mode("SET_ENERGY_SEND")]
        static JToken SetEnergySend(Request r)
        {
            Account a = r.Acc, other = Other(r, "touseridx");
            if (!a.FriendIds.Contains(other.UserIdx)) throw new GameError((int)ResultCode.Error_Null, "not a friend");
            DateTime now = DateTime.Now, sent;
            if (a.EnergySent.TryGetValue(other.UserIdx, out sent) && sent.Date == now.Date)
                throw new GameError((int)ResultCode.Error_DontKnow, "energy was already sent to that friend today");
            a.EnergySent[other.UserIdx] = now;
            JObject mail = other.SendMail(a.Name, "Energy", "Energy from your friend " + a.Name + ".", (int)ResourceUse_Type.Other_Event_Mail,
                (int)Item_Type.Energy, -1, Setting(r, "energy_gift"), 7);
            mail["Send_UserID"] = a.UserIdx;
            return Refreshed(new JObject { ["refreshfriendlist"] = new JObject { [other.UserIdx.ToString()] = Record(a, other) } });
        }

        /// <summary>Ends the friendship on both sides; the refresh marks the record deleted.</summary>
        [Mode("SET_FRIEND_DELETE")]
        static JToken SetFriendDelete(Request r)
        {
            Account a = r.Acc, other = Other(r, "frienduseridx");
            if (!a.FriendIds.Remove(other.UserIdx)) throw new GameError((int)ResultCode.Error_Null, "not a friend");
            other.FriendIds.Remove(a.UserIdx);
            JObject rec = Record(a, other);
            rec["Status"] = (int)Status_TableItem.Disable;
            rec["FriendStatus"] = (int)Friend_Status.Delete;
            return Refreshed(new JObject { ["refreshfriendlist"] = new JObject { [other.UserIdx.ToString()] = rec } });
        }
    }
}
