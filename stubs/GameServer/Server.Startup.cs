// Stand-in for the game server's start, title and account calls (app_start, title_gamestart, login_*, account, optionmain).
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>
		/// TEST ONLY: records that the player paid in the store for the product iapId (amount in the
		/// shop's price_android unit). ajax_CheckUsedPayment answers paid for a recorded product;
		/// ajax_Purchase of a store item needs a record of it not used yet.
		/// </summary>
		public void RecordPaidPurchase(string uuid, string iapId, int amount)
		{
			lock (this) Find(uuid).Paid.Add(new PaidPurchase { IapId = iapId, Amount = amount });
		}

		// app_start.SetIAPList: the linked login of a stored uuid (0 = none, also for a uuid this server does not know).
		Reply ajax_GetAccountInfo_v2(Form f)
		{
			Account a = Find(f["uuid"]);
			AccountInfo_v2 info = new AccountInfo_v2();
			if (a != null)
			{
				info.accountType = a.AccountType;
				info.accountID = a.AccountType == 1 ? a.FacebookId : a.Id;
				info.key = a.UserKey;
			}
			return Structured(info);
		}

		// title_gamestart.GetNewUUID: type=0, nick (escaped, optional). The user data comes along as an XML fragment.
		Reply ajax_CreateAccount_v3(Form f)
		{
			Account a = new Account();
			a.Uuid = Guid.NewGuid().ToString();
			a.UserKey = NewKey();
			a.Nickname = f["nick"];
			Accounts[a.Uuid] = a;

			string fragment = string.Empty;
			foreach (XElement e in UserDataElements(a)) fragment += e.ToString(SaveOptions.DisableFormatting);
			return Structured(new CreateAccountResult { uuid = a.Uuid, key = a.UserKey, user_data = fragment });
		}

		// title_gamestart.LoadDataFacebook: type 1 (Facebook id, token) or type 2 (id, Password).
		Reply ajax_GetUniqueKeyFromID_v2(Form f)
		{
			Account found = null;
			foreach (Account a in Accounts.Values)
				if (f["type"] == "1" ? a.FacebookId == f["id"] : a.Id == f["id"]) found = a;
			if (f["type"] == "2")
			{
				if (found == null) return Error((int)GlobalConsts.ErrorNumber.NotExistAccountFromID, "no account for this id");
				if (found.Password != f["Password"]) return Error((int)GlobalConsts.ErrorNumber.WrongPassword, "wrong password");
			}
			// An empty uuid tells the client the login failed.
			if (found == null) return Structured(new UserUniqueKey());
			return Structured(new UserUniqueKey { uuid = found.Uuid, key = found.UserKey });
		}

		// title_gamestart.CheckBlockUser, shopmain.CheckBlockUser: 201 = blocked (or a uuid this server does not know).
		Reply ajax_CheckValidate(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null || a.Blocked) return Result((int)GlobalConsts.ErrorNumber.Invalid_UUID, "invalid uuid");
			return Result(0, "");
		}

		/// <summary>
		/// Login data and profile (title, main, friends, friendinfo). Saves what is sent (push token,
		/// counts, Comment, Avata, AvataIllust) and answers the profile and the daily-reward state.
		/// </summary>
		Reply ajax_GetUserProperties_v2(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return FormFailure("no account for this uuid");

			if (f.Has("PushToken")) a.PushToken = f["PushToken"];
			if (f.Has("DeviceType")) a.DeviceType = f.Int("DeviceType");
			if (f.Has("cnt_Mandrake")) a.CntMandrake = f.Int("cnt_Mandrake");
			if (f.Has("cnt_Illust")) a.CntIllust = f.Int("cnt_Illust");
			if (f.Has("Comment")) a.Comment = f["Comment"];
			if (f.Has("Avata")) a.Avata = f.Int("Avata");
			if (f.Has("AvataIllust")) a.AvataIllust = f.Int("AvataIllust");
			a.LastLogin = DateTime.Now;

			// A new day continues the run of play days if yesterday was played, else starts it again (days 1..7).
			DateTime today = DateTime.Today;
			if (a.LastPlayDay != today)
			{
				if (a.LastPlayDay == today.AddDays(-1) && !a.ResetPlayDays && a.PlayDays < 7) a.PlayDays++;
				else a.PlayDays = 1;
				a.LastPlayDay = today;
				a.RewardToday = false;
				a.ResetPlayDays = false;
			}

			return Doc(new XElement("userproperties",
				new XElement("nickname", a.Nickname),
				new XElement("comment", a.Comment),
				new XElement("avata", a.Avata),
				new XElement("avataillust", a.AvataIllust),
				new XElement("cntmandrake", a.CntMandrake),
				new XElement("cntillust", a.CntIllust),
				new XElement("consecutive_play_day", a.PlayDays),
				new XElement("daily_reward_recv_today", a.RewardToday ? 1 : 0),
				new XElement("left_next_day_per_second", Seconds(today.AddDays(1) - DateTime.Now))));
		}

		// title_gamestart.LoadServerData: the saved strings SettingUserData reads.
		Reply ajax_GetUserData_v3(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return FormFailure("no account for this uuid");
			return Doc(new XElement("userdata", UserDataElements(a)));
		}

		static List<XElement> UserDataElements(Account a)
		{
			return new List<XElement> {
				new XElement("udata", a.UserData()),
				new XElement("ubookn", a.BookNormal.ToString()),
				new XElement("ubookr", a.BookRare.ToString()),
				new XElement("uillust", a.Illust),
				new XElement("uevent1", a.Story[1]),
				new XElement("uevent2", a.Story[2]),
				new XElement("uevent3", a.Story[3]),
				new XElement("useed", a.Items.ToString()),
				new XElement("ututorial", a.Tutorial.ToString()),
			};
		}

		/// <summary>
		/// title_gamestart.CheckAd, shopmain.CheckAD: payment = the setting delete_AD_overall, the
		/// store product that removes ads. 3 (paid, ads off) when a paid purchase of that product
		/// was recorded, else 4 (ads stay).
		/// </summary>
		Reply ajax_CheckUsedPayment(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			CheckUsedPayment r = new CheckUsedPayment { result = (int)CheckUsedPayment.Result.Upper };
			foreach (PaidPurchase p in a.Paid)
				if (p.IapId == f["payment"]) r.result = (int)CheckUsedPayment.Result.Equal;
			return Structured(r);
		}

		// title_gamestart.GetFlowerData: every pod.
		Reply ajax_GetFlowerList(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			FlowerDataList2 list = new FlowerDataList2 { flowerDatas = new List<FlowerDataList2.FlowerData>() };
			foreach (Pod p in a.Pods.Values) list.flowerDatas.Add(FlowerData(p));
			return Structured(list);
		}

		/// <summary>A pod as the client reads it: resttime = seconds since planting, endtime_scalar = seconds from planting to ready.</summary>
		static FlowerDataList2.FlowerData FlowerData(Pod p)
		{
			FlowerDataList2.FlowerData d = new FlowerDataList2.FlowerData();
			d.pod_key = p.Key;
			d.podid = p.Id;
			d.mandrakeid = p.Mandrake;
			d.rare = p.Rare;
			d.seedtype = p.SeedType;
			d.endtime_scalar = p.EndTime;
			d.endtime_scalar_origin = p.EndTimeOrigin;
			d.resttime = Seconds(DateTime.Now - p.Start);
			return d;
		}

		// title_gamestart.GetWildMandrakeInfo, wild_panel: the player's wild-flower slot (list[0]).
		Reply ajax_GetWildFlowerList(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			return Structured(new MyWildFlowerList { list = new List<WildFlower> { ToWildFlower(a.Wild) } });
		}

		static WildFlower ToWildFlower(WildSlot w)
		{
			WildFlower flower = new WildFlower();
			flower.wild_flower_key = w.Key;
			flower.seed_id = w.SeedId;
			flower.slot = w.Slot;
			flower.need_min_gauge = w.NeedMinGauge;
			flower.bonus_from_mandrake = w.BonusFromMandrake;
			flower.bonus_from_illust = w.BonusFromIllust;
			flower.current_gauge = w.CurrentGauge;
			flower.max_gauge = w.MaxGauge;
			flower.expire = w.State == (short)WildFlower.State.Empty ? 0 : Math.Max(0, Seconds(w.ExpireAt - DateTime.Now));
			flower.next_start = w.NextStart;
			flower.state = w.State;
			flower.acquired_mandrake_id = w.AcquiredMandrakeId;
			flower.acquired_rare = w.AcquiredRare;
			return flower;
		}

		// title_gamestart.InstallCooltime: form field UUID; one <row> per cool-time.
		Reply ajax_GetCooltimeData_v2(Form f)
		{
			Account a = Find(f["UUID"]);
			if (a == null) return FormFailure("no account for this uuid");
			XElement root = new XElement("cooltime");
			foreach (CoolTime c in a.CoolTimes.Values)
				root.Add(new XElement("row",
					new XAttribute("id", c.Id),
					new XAttribute("endtime_scalar", c.EndTime),
					new XAttribute("resttime_scalar", c.RestTime()),
					new XAttribute("item_id", c.ItemId)));
			return Doc(root);
		}

		/// <summary>
		/// title_gamestart.SetMonthSeedCoolTime (id 3, all 0) and ini_buywindow (an install item bought
		/// for star or money). The cool-time starts over: endtime = seconds left = 0.
		/// </summary>
		Reply ajax_AddNewCoolTime(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			int money = f.Int("money"), star = f.Int("star");
			AddNewCoolTimeResult r = new AddNewCoolTimeResult { id = f.Int("id"), item_id = f.Int("item_id") };
			if (a.Pay(money, star))
			{
				a.CoolTimes[r.id] = new CoolTime { Id = r.id, ItemId = r.item_id, Start = DateTime.Now, EndTime = 0 };
				r.is_success = true;
				r.money = money;
				r.star = star;
			}
			return Structured(r);
		}

		// ---- own-id account (login_*) ----

		// login_findpass: the recovery question of an own id.
		Reply ajax_GetQuestion(Form f)
		{
			Account a = FindById(f["id"]);
			if (a == null) return Structured(new SimpleResult { is_success = false, result_text = "" });
			return Structured(new SimpleResult { is_success = true, result_text = a.Question });
		}

		// login_answer: a right answer gives the account's uuid, which the password change sends back.
		Reply ajax_IsItCorrectAnswer(Form f)
		{
			Account a = FindById(f["id"]);
			if (a == null || a.Answer != f["Answer"]) return Structured(new SimpleResult { is_success = false, result_text = "" });
			return Structured(new SimpleResult { is_success = true, result_text = a.Uuid });
		}

		// login_resetpass: id, uuid (from the answer), new Password.
		Reply ajax_ChangePassword(Form f)
		{
			Account a = FindById(f["id"]);
			if (a == null || a.Uuid != f["uuid"]) return Structured(new SimpleResult { is_success = false, result_text = "" });
			a.Password = f["Password"];
			return Structured(new SimpleResult { is_success = true, result_text = "" });
		}

		/// <summary>
		/// Links a login to the player's uuid: type 1 Facebook (id, token; optionmain), type 2 own id
		/// (id, Password, Question, Answer; login_panel). 501 when another account has that id.
		/// </summary>
		Reply ajax_RegistAccount(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return Result((int)GlobalConsts.ErrorNumber.NotExistAccountFromUUID, "no account for this uuid");
			foreach (Account other in Accounts.Values)
				if (other != a && (f["type"] == "1" ? other.FacebookId == f["id"] : other.Id == f["id"]))
					return Result((int)GlobalConsts.ErrorNumber.IsExistAccountFromID, "id is taken");
			if (f["type"] == "1")
			{
				a.AccountType = 1;
				a.FacebookId = f["id"];
			}
			else
			{
				a.AccountType = 2;
				a.Id = f["id"];
				a.Password = f["Password"];
				// The question comes URL-escaped and is shown back as plain text (login_findpass).
				a.Question = Uri.UnescapeDataString(f["Question"]);
				a.Answer = f["Answer"];
			}
			return Result(0, "");
		}

		Account FindById(string id)
		{
			foreach (Account a in Accounts.Values)
				if (a.Id != null && a.Id == id) return a;
			return null;
		}

		// account.PushChange: SenderUUID, Push = Enable/Disable. The client reads nothing back.
		Reply ajax_SetOption(Form f)
		{
			Account a = Find(f["SenderUUID"]);
			if (a == null) return FormFailure("no account for this uuid");
			a.Push = f["Push"];
			return Doc(new XElement("result", "OK"));
		}

		// optionmain.AgreeOut: removes the account and every trace of it at its friends.
		Reply ajax_DeleteAccount(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return Structured(new DeleteAccountResult { result = (int)GlobalConsts.ErrorNumber.NotExistAccountFromUUID });
			Accounts.Remove(a.Uuid);
			foreach (Account other in Accounts.Values)
			{
				other.Friends.Remove(a.Uuid);
				other.Requests.Remove(a.Uuid);
				other.Presents.Remove(a.Uuid);
				other.PresentSent.Remove(a.Uuid);
				other.Wild.Helpers.Remove(a.Uuid);
			}
			return Structured(new DeleteAccountResult { result = 0 });
		}
	}
}
