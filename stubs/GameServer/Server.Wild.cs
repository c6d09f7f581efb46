// Stand-in for the game server's wild-mandrake (monthly event) calls: the player's wild flower, hearts, help from friends.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public partial class Server
	{
		static bool Growing(WildSlot w)
		{
			return w.State == (short)WildFlower.State.Exist || w.State == (short)WildFlower.State.RequestedHelping;
		}

		static void Empty(WildSlot w)
		{
			w.State = (short)WildFlower.State.Empty;
			w.SeedId = 0;
			w.NeedMinGauge = w.MaxGauge = w.CurrentGauge = w.BonusFromMandrake = w.BonusFromIllust = 0;
			w.ExpireAt = DateTime.Now;
			w.Helpers.Clear();
		}

		/// <summary>
		/// wild_main.AddWildMandrake: a wild mandrake was found; it grows in the empty slot with the
		/// sent seed, gauges and expire seconds. The bonuses count towards the gauge from the start.
		/// </summary>
		Reply ajax_AddWildFlower(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			WildSlot w = a.Wild;
			RequestAddWildFlowerResult r = new RequestAddWildFlowerResult();
			if (w.Key == f.Long("wild_flower_key") && w.State == (short)WildFlower.State.Empty)
			{
				w.SeedId = f.Int("seed_id");
				w.Slot = f.Short("slot");
				w.NextStart = f.Int("next_start");
				w.ExpireAt = DateTime.Now.AddSeconds(f.Int("expire"));
				w.BonusFromMandrake = f.Short("bonus_from_mandrake");
				w.BonusFromIllust = f.Short("bonus_from_illust");
				w.NeedMinGauge = f.Short("min_gauge");
				w.MaxGauge = f.Short("max_gauge");
				w.CurrentGauge = (short)Math.Min(w.MaxGauge, w.BonusFromMandrake + w.BonusFromIllust);
				w.State = (short)WildFlower.State.Exist;
				w.Helpers.Clear();
				r.added = true;
			}
			r.wild_flower = ToWildFlower(w);
			return Structured(r);
		}

		// wild_panel.GetFriendData: each friend's wild flower and who helped whom.
		Reply ajax_GetFriendsWildFlowerList(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			FriendWildFlowerList r = new FriendWildFlowerList { friends = new List<FriendWildFlowerList.Friend>() };
			foreach (string uuid in a.Friends)
			{
				Account u = Find(uuid);
				r.friends.Add(new FriendWildFlowerList.Friend {
					friend_uuid = u.Uuid,
					// shown as is (wild_panel), so plain text here
					nick = Unescape(u.Nickname),
					avata = u.Avata,
					give_help = u.Wild.Helpers.Contains(a.Uuid),
					recv_help = a.Wild.Helpers.Contains(u.Uuid),
					list = new List<WildFlower> { ToWildFlower(u.Wild) },
				});
			}
			return Structured(r);
		}

		// wild_panel.HarvestWildMandrake: the grown mandrake goes into the book (rare 0/1) with its money; the slot is empty again.
		Reply ajax_HarvestWildFlower(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			WildSlot w = a.Wild;
			WildFlowerHarvestResult r = new WildFlowerHarvestResult { wild_flower_key = f.Long("wild_flower_key"), mandrake_id = f.Int("mandrake_id"), rare = f.Int("rare"), money = f.Int("money") };
			if (w.Key == r.wild_flower_key && Growing(w))
			{
				(r.rare == 0 ? a.BookNormal : a.BookRare).Inc(r.mandrake_id, 1);
				a.Money += r.money;
				Empty(w);
				w.AcquiredMandrakeId = r.mandrake_id;
				w.AcquiredRare = r.rare;
				r.success = true;
			}
			return Structured(r);
		}

		// wild_panel: the wild mandrake ran away (time out) or was kicked (money/star paid); the slot is empty again.
		Reply ajax_ExpireWildFlower(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			WildSlot w = a.Wild;
			ExpireWildFlowerResult r = new ExpireWildFlowerResult { wild_flower_key = f.Long("wild_flower_key"), slot = f.Short("slot"), money = f.Int("money"), star = f.Int("star") };
			if (w.Key == r.wild_flower_key && Growing(w) && a.Pay(r.money, r.star))
			{
				Empty(w);
				r.success = true;
			}
			else
			{
				r.money = 0;
				r.star = 0;
			}
			r.list = new List<WildFlower> { ToWildFlower(w) };
			return Structured(r);
		}

		// wild_detail.GiveHeartPlus: using_heart hearts go into the gauge; using_heart 0 when they cannot.
		Reply ajax_IncreaseWildFlowerGuage(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			WildSlot w = a.Wild;
			InceaseWildFlowerGaugeResult r = new InceaseWildFlowerGaugeResult { wild_flower_key = f.Long("wild_flower_key") };
			int hearts = f.Int("using_heart");
			if (w.Key == r.wild_flower_key && Growing(w) && hearts > 0 && a.Heart >= hearts)
			{
				a.Heart -= hearts;
				w.CurrentGauge = (short)Math.Min(w.MaxGauge, w.CurrentGauge + hearts);
				r.using_heart = (short)hearts;
			}
			r.current_gauge = w.CurrentGauge;
			return Structured(r);
		}

		// wild_helpme: the player asks friends for help (state 3).
		Reply ajax_RequestHelpWildFlower(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			WildSlot w = a.Wild;
			RequestHelpWildFlowerResult r = new RequestHelpWildFlowerResult { wild_flower_key = f.Long("wild_flower_key") };
			if (w.Key == r.wild_flower_key && w.State == (short)WildFlower.State.Exist)
			{
				w.State = (short)WildFlower.State.RequestedHelping;
				r.success = true;
			}
			r.list = new List<WildFlower> { ToWildFlower(w) };
			return Structured(r);
		}

		/// <summary>
		/// wild_helpfriend: helps a friend's wild mandrake that asked for help (one gauge point, once
		/// per helper); the helper gets the money or star sent.
		/// </summary>
		Reply ajax_HelpToFriendWildFlower(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			HelpToFriendWildFlowerResult r = new HelpToFriendWildFlowerResult { uuid_friend = f["uuid_friend"] };
			Account u = Find(r.uuid_friend);
			if (u != null && a.Friends.Contains(u.Uuid) && u.Wild.Key == f.Long("wild_flower_key")
				&& u.Wild.State == (short)WildFlower.State.RequestedHelping && u.Wild.ExpireAt > DateTime.Now && !u.Wild.Helpers.Contains(a.Uuid))
			{
				u.Wild.Helpers.Add(a.Uuid);
				u.Wild.CurrentGauge = (short)Math.Min(u.Wild.MaxGauge, u.Wild.CurrentGauge + 1);
				r.money = f.Int("money");
				r.star = f.Int("star");
				a.Money += r.money;
				a.Star += r.star;
				r.success = true;
			}
			return Structured(r);
		}
	}
}
