// Stand-in for the game server's friend calls: lists, search, requests, presents (watering cans) and nicknames.
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>The most friends a player may have (maxfriend_count).</summary>
		public int MaxFriends = 30;

		/// <summary>Rows per page of the search and request lists (the client shows 5).</summary>
		const int FriendPageSize = 5;

		/// <summary>A user row: the client reads children 0 uuid, 1 nickname, 2 avatar id, 3 mandrake count, 5 comment.</summary>
		static XElement UserElement(Account u)
		{
			return new XElement("user",
				new XElement("uuid", u.Uuid),
				new XElement("nickname", u.Nickname),
				new XElement("avata", u.Avata),
				new XElement("cntmandrake", u.CntMandrake),
				new XElement("cntillust", u.CntIllust),
				new XElement("comment", u.Comment));
		}

		static void AddPage(XElement root, List<Account> users, int page)
		{
			for (int i = (Math.Max(1, page) - 1) * FriendPageSize; i < users.Count && i < Math.Max(1, page) * FriendPageSize; i++)
				root.Add(UserElement(users[i]));
		}

		static string Unescape(string s)
		{
			return Uri.UnescapeDataString(s ?? "");
		}

		// friendsmain, friend_delete: the friends with their profile and present state.
		Reply ajax_GetFriendList_v2(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return FormFailure("no account for this uuid");
			XElement root = new XElement("friendlist",
				new XElement("friend_count", a.Friends.Count),
				new XElement("maxfriend_count", MaxFriends));
			foreach (string uuid in a.Friends)
			{
				Account u = Find(uuid);
				DateTime sent;
				int waiting;
				root.Add(new XElement("friend",
					new XAttribute("fuuid", u.Uuid),
					new XAttribute("friendname", u.Nickname),
					new XAttribute("comment", u.Comment),
					new XAttribute("friendavata", u.Avata),
					new XAttribute("avataillust", u.AvataIllust),
					new XAttribute("cntmandrake", u.CntMandrake),
					new XAttribute("cntillust", u.CntIllust),
					new XAttribute("didisendapresent", a.PresentSent.TryGetValue(uuid, out sent) && sent == DateTime.Today ? 1 : 0),
					new XAttribute("istheremypresent", a.Presents.TryGetValue(uuid, out waiting) && waiting > 0 ? 1 : 0),
					new XAttribute("logintime", (int)(DateTime.Now - u.LastLogin).TotalMinutes)));
			}
			return Doc(root);
		}

		// friendsmain (count only), friendrequestmain: who asked to be friends; children 0 page, 1 total, 2.. users.
		Reply ajax_GetRequestedFriendList(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return FormFailure("no account for this uuid");
			List<Account> users = new List<Account>();
			foreach (string uuid in a.Requests) users.Add(Find(uuid));
			XElement root = new XElement("users",
				new XElement("currentpage", f.Int("CurrentPage")),
				new XElement("totalrequestedusers", users.Count));
			AddPage(root, users, f.Int("CurrentPage"));
			return Doc(root);
		}

		// findfriendmain: up to 5 players who are not friends and have no request open with this one; children 0 count, 1.. users.
		Reply ajax_GetRecommandedUsers(Form f)
		{
			Account a = Find(f["UUID_Player"]);
			if (a == null) return FormFailure("no account for this uuid");
			List<Account> users = new List<Account>();
			foreach (Account u in Accounts.Values)
				if (u != a && !a.Friends.Contains(u.Uuid) && !a.Requests.Contains(u.Uuid) && !u.Requests.Contains(a.Uuid)) users.Add(u);
			users.Sort((x, y) => y.LastLogin.CompareTo(x.LastLogin));
			if (users.Count > 5) users.RemoveRange(5, users.Count - 5);
			XElement root = new XElement("users", new XElement("count", users.Count));
			foreach (Account u in users) root.Add(UserElement(u));
			return Doc(root);
		}

		// findfriendmain: players whose nickname contains NickName; children 0 page, 1 total, 2.. users.
		Reply ajax_GetFoundedUsers(Form f)
		{
			Account a = Find(f["UUID_Player"]);
			if (a == null) return FormFailure("no account for this uuid");
			string key = Unescape(f["NickName"]);
			List<Account> users = new List<Account>();
			foreach (Account u in Accounts.Values)
				if (u != a && Unescape(u.Nickname).IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0) users.Add(u);
			XElement root = new XElement("users",
				new XElement("currentpage", f.Int("CurrentPage")),
				new XElement("totalfoundeduser", users.Count));
			AddPage(root, users, f.Int("CurrentPage"));
			return Doc(root);
		}

		/// <summary>findfriendmain: asks uuid_receiver to be a friend; error code 0 = sent.</summary>
		Reply ajax_RequestFriend(Form f)
		{
			Account sender = Find(f["uuid_sender"]);
			if (sender == null) return FormFailure("no account for this uuid");
			Account receiver = Find(f["uuid_receiver"]);
			int code = 0;
			if (receiver == null) code = (int)GlobalConsts.ErrorNumber.NotExistAccountFromUUID;
			else if (receiver == sender || sender.Friends.Contains(receiver.Uuid) || receiver.Requests.Contains(sender.Uuid)) code = (int)GlobalConsts.ErrorNumber.Invalid_InputParammeter;
			else if (sender.Friends.Count >= MaxFriends) code = (int)GlobalConsts.ErrorNumber.FRIEND_FULL;
			else if (receiver.Friends.Count >= MaxFriends) code = (int)GlobalConsts.ErrorNumber.FRIEND_TARGET_FULL;
			else receiver.Requests.Add(sender.Uuid);
			return Doc(new XElement("result", new XElement("error", new XAttribute("code", code))));
		}

		/// <summary>friendrequestmain: Confirm YES makes both friends (unless the asker's list is full), NO drops the request.</summary>
		Reply ajax_ConfirmFriendRequest(Form f)
		{
			Account a = Find(f["UUID_Player"]);
			if (a == null) return FormFailure("no account for this uuid");
			Account asker = Find(f["UUID_Friend"]);
			if (f["Confirm"] == "YES" && asker != null && a.Requests.Contains(asker.Uuid))
			{
				if (asker.Friends.Count >= MaxFriends) return Doc(new XElement("result", "Opp max friend is full"));
				if (!a.Friends.Contains(asker.Uuid)) a.Friends.Add(asker.Uuid);
				if (!asker.Friends.Contains(a.Uuid)) asker.Friends.Add(a.Uuid);
				asker.Requests.Remove(a.Uuid);
			}
			a.Requests.Remove(f["UUID_Friend"]);
			return Doc(new XElement("result", "OK"));
		}

		// friend_delete: return value 1 = removed, 0 = was not a friend.
		Reply ajax_RemoveFriend(Form f)
		{
			Account a = Find(f["UUID_Player"]);
			if (a == null) return FormFailure("no account for this uuid");
			int value = a.Friends.Remove(f["UUID_Friend"]) ? 1 : 0;
			Account u = Find(f["UUID_Friend"]);
			if (u != null) u.Friends.Remove(a.Uuid);
			return Doc(new XElement("result", new XElement("return", new XAttribute("value", value))));
		}

		/// <summary>Sends a present (one watering can) to a friend, once a day per friend. True when sent.</summary>
		bool SendPresent(Account a, string uuid)
		{
			Account u = Find(uuid);
			DateTime sent;
			if (u == null || !a.Friends.Contains(uuid) || (a.PresentSent.TryGetValue(uuid, out sent) && sent == DateTime.Today)) return false;
			a.PresentSent[uuid] = DateTime.Today;
			int waiting;
			u.Presents.TryGetValue(a.Uuid, out waiting);
			u.Presents[a.Uuid] = waiting + 1;
			return true;
		}

		// friend_present: UUID_Player, UUID_Friend, nick_name. The client reads nothing back.
		Reply ajax_SendAPresent(Form f)
		{
			Account a = Find(f["UUID_Player"]);
			if (a == null) return FormFailure("no account for this uuid");
			int count = SendPresent(a, f["UUID_Friend"]) ? 1 : 0;
			return Doc(new XElement("result", new XElement("totalsent", new XAttribute("count", count))));
		}

		// friendsmain: UUID_Friend_1..Friend_Cnt; totalsent = how many were sent.
		Reply ajax_SendPresentsToAll(Form f)
		{
			Account a = Find(f["UUID_Player"]);
			if (a == null) return FormFailure("no account for this uuid");
			int count = 0;
			for (int i = 1; i <= f.Int("Friend_Cnt"); i++)
				if (SendPresent(a, f["UUID_Friend_" + i])) count++;
			return Doc(new XElement("result", new XElement("totalsent", new XAttribute("count", count))));
		}

		// friend_present: takes one present from uuid_friend (item_id 140); 519 when none waits.
		Reply ajax_RecvPresentFromFriend(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			RecvPresentFromFriendResult r = new RecvPresentFromFriendResult { uuid_friend = f["uuid_friend"], item_id = f.Int("item_id") };
			int waiting;
			if (!a.Presents.TryGetValue(r.uuid_friend, out waiting) || waiting < 1) r.result = (int)GlobalConsts.ErrorNumber.NEED_SYNC_FRIEND;
			else
			{
				if (waiting == 1) a.Presents.Remove(r.uuid_friend);
				else a.Presents[r.uuid_friend] = waiting - 1;
				a.Items.Inc(r.item_id, 1);
				r.item_count = 1;
			}
			r.item_table_key = a.Items.GetTableKey(r.item_id);
			return Structured(r);
		}

		// friendsmain: takes every waiting present; item_count = how many.
		Reply ajax_RecvPresentFromFriendAll(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			RecvPresentFromFriendAllResult r = new RecvPresentFromFriendAllResult { item_id = f.Int("item_id") };
			foreach (int waiting in a.Presents.Values) r.item_count += waiting;
			a.Presents.Clear();
			if (r.item_count > 0) a.Items.Inc(r.item_id, r.item_count);
			r.item_table_key = a.Items.GetTableKey(r.item_id);
			return Structured(r);
		}

		/// <summary>
		/// friendinfo.ChangeNick: nick (escaped) for use_coin or use_star. 532 when a player has that
		/// nickname, 511 when the price cannot be paid. use_star answers the price paid in either
		/// currency, which is what the client takes off.
		/// </summary>
		Reply ajax_ChangeNick(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			int coin = f.Int("use_coin"), star = f.Int("use_star");
			ChangeNickResult r = new ChangeNickResult { nick = f["nick"], use_star = coin + star };
			foreach (Account u in Accounts.Values)
				if (u.Nickname == r.nick) r.result = (int)GlobalConsts.ErrorNumber.SAME_NICK;
			if (r.result == 0 && !a.Pay(coin, star)) r.result = (int)GlobalConsts.ErrorNumber.NEED_SYNC_CURRENCY;
			if (r.result == 0) a.Nickname = r.nick;
			return Structured(r);
		}
	}
}
