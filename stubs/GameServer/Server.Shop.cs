// Stand-in for the game server's shop, mail and achievement (tutorial value) calls.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>The shop catalogue ajax_GetShopInfo answers: the shown rows of the shipped `shop` table (DBlist names it, app_start leaves it to the server).</summary>
		public ShopList Shop = new ShopList { m_Version = "1", shopInfos = ShopTable() };

		/// <summary>Rows per page of ajax_GetMailList_v2 (the client pages 1..3).</summary>
		public int MailPageSize = 10;

		static List<ShopList.ShopInfo> ShopTable()
		{
			List<ShopList.ShopInfo> list = new List<ShopList.ShopInfo>();
			foreach (Dictionary<string, string> r in ReadTable("shop"))
				if (r["show"] == "1")
					list.Add(new ShopList.ShopInfo {
						idx = long.Parse(r["idx"]), id = int.Parse(r["id"]), icon = r["icon"], description = r["description"],
						get_type = int.Parse(r["get_type"]), get_value = int.Parse(r["get_value"]), price_type = int.Parse(r["price_type"]),
						price_value = int.Parse(r["price_value"]), iap_id = r["iap_id"], dc = int.Parse(r["dc"]), show_new = int.Parse(r["show_new"]),
						price_ios = int.Parse(r["price_ios"]), price_android = int.Parse(r["price_android"]), show = 1,
					});
			return list;
		}

		/// <summary>The operator's `mail` line (or a test): puts a mail with an attachment in the player's box (itemType 1 currency 1/2/8, 2 item).</summary>
		public void AddMail(string uuid, short itemType, int itemId, int itemCount, string title, string message)
		{
			lock (this)
				Find(uuid).Mails.Add(new Mail { Idx = NewKey(), ItemType = itemType, ItemId = itemId, ItemCount = itemCount, Sent = DateTime.Now, Title = title, Message = message });
		}

		Reply ajax_GetShopInfo(Form f)
		{
			return Structured(Shop);
		}

		/// <summary>
		/// shopmain.ProcessChangeMoney: buys the catalogue row with iap_id IAPID. Error 1 when the
		/// catalogue changed (ShopVersion) or the row is gone. A store item (price_type 0) needs a
		/// recorded paid purchase of it not used yet; a coin or star price must be affordable.
		/// </summary>
		Reply ajax_Purchase(Form f)
		{
			Account a = Find(f["UUID"]);
			if (a == null) return NoAccount();
			ShopList.ShopInfo item = null;
			foreach (ShopList.ShopInfo i in Shop.shopInfos)
				if (i.iap_id == f["IAPID"]) item = i;
			if (f["ShopVersion"] != Shop.m_Version || item == null) return Error((int)GlobalConsts.ErrorNumber.SQL_Unkown, "the shop list changed");

			PurchaseInfo r = new PurchaseInfo { m_MerchandiseType = (ItemType)item.get_type, m_MerchandiseAmount = item.get_value, m_PaymentAmount = item.price_android };
			if (item.price_type == 0)
			{
				PaidPurchase paid = null;
				foreach (PaidPurchase p in a.Paid)
					if (p.IapId == item.iap_id && !p.Used) paid = p;
				if (paid == null || f["ReceiptToken"] == "")
				{
					r.m_Result = (int)GlobalConsts.ErrorNumber.NotAValidPurchaseToken;
					return Structured(r);
				}
				paid.Used = true;
				r.m_PaymentType = ItemType.NONE;
			}
			else
			{
				r.m_PaymentType = (ItemType)item.price_type;
				if ((item.price_type == 1 ? a.Money : a.Star) < item.price_android)
				{
					r.m_Result = (int)GlobalConsts.ErrorNumber.InsufficientAmountOfPayment;
					return Structured(r);
				}
				a.AddCurrency(item.price_type, -item.price_android);
			}
			if (item.get_type == (int)ItemType.WATERINGCAN) a.Items.Inc(item.get_type, item.get_value);
			else a.AddCurrency(item.get_type, item.get_value);
			r.m_Result = (int)E_STATUS_TYPE.SUCCESS;
			r.m_PaymentTypeName = r.m_PaymentType.ToString();
			r.m_MerchandiseTypeName = r.m_MerchandiseType.ToString();
			return Structured(r);
		}

		Reply ajax_GetInventoryValue(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			return Structured(new GetInventoryResult { item_id = f.Int("item_id"), item_count = a.Items.Get(f.Int("item_id")) });
		}

		// ---- mail ----

		Reply ajax_GetMailCount_v2(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			MailInfo r = new MailInfo { count = a.Mails.Count };
			foreach (Mail m in a.Mails)
				if (!m.Received) r.item_not_recv_count++;
			return Structured(r);
		}

		// mail_main: page 1..3, newest first; delta_time in minutes.
		Reply ajax_GetMailList_v2(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			MailList r = new MailList { mails = new List<MailList.Mail>() };
			int first = (Math.Max(1, f.Int("page")) - 1) * MailPageSize;
			for (int i = a.Mails.Count - 1 - first; i >= 0 && r.mails.Count < MailPageSize; i--)
			{
				Mail m = a.Mails[i];
				r.mails.Add(new MailList.Mail {
					idx = m.Idx, item_id = m.ItemId, item_type = m.ItemType, item_count = m.ItemCount, is_item_recv = m.Received,
					delta_time = (int)(DateTime.Now - m.Sent).TotalMinutes, mail_title = m.Title, message = m.Message,
				});
			}
			return Structured(r);
		}

		Mail FindMail(Account a, long key)
		{
			foreach (Mail m in a.Mails)
				if (m.Idx == key) return m;
			return null;
		}

		// mail_list: takes a currency attachment (money/star/heart as sent); 513 when the mail is gone or taken.
		Reply ajax_RecvMailForCurrency(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			RecvMailForCurrencyResult r = new RecvMailForCurrencyResult { mail_key = f.Long("mail_key"), money = f.Int("money"), star = f.Int("star"), heart = f.Int("heart") };
			Mail m = FindMail(a, r.mail_key);
			if (m == null || m.Received) r.result = (int)GlobalConsts.ErrorNumber.NEED_SNYC_MAIL;
			else
			{
				m.Received = true;
				a.Money += r.money;
				a.Star += r.star;
				a.Heart += r.heart;
			}
			return Structured(r);
		}

		// mail_list: takes an item attachment; 513 when the mail is gone or taken.
		Reply ajax_RecvMailForItem(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			RecvMailForItemResult r = new RecvMailForItemResult { mail_key = f.Long("mail_key"), item_id = f.Int("item_id"), item_count = f.Int("item_count") };
			Mail m = FindMail(a, r.mail_key);
			if (m == null || m.Received) r.result = (int)GlobalConsts.ErrorNumber.NEED_SNYC_MAIL;
			else
			{
				m.Received = true;
				a.Items.Inc(r.item_id, r.item_count);
			}
			r.item_table_key = a.Items.GetTableKey(r.item_id);
			return Structured(r);
		}

		// ---- tutorial values (achievements) ----

		// achieve_main, save_playtime: tutorial_list = "id:key:next_value" joined by ","; each value is saved.
		Reply ajax_IncTutorialValues(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return Result((int)GlobalConsts.ErrorNumber.NotExistAccountFromUUID, "no account for this uuid");
			foreach (string slot in f["tutorial_list"].Split(','))
			{
				string[] parts = slot.Split(':');
				if (parts.Length == 3) a.Tutorial.Set(int.Parse(parts[0]), int.Parse(parts[2]));
			}
			return Result(0, "");
		}

		// main.SaveTutorialData, friendsmain, friend_present: saves tutorial_next_value.
		Reply ajax_IncTutorialValue(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			TutorialIncValueResult r = new TutorialIncValueResult { tutorial_id = f.Int("tutorial_id"), tutorial_current_value = f.Int("tutorial_current_value"), tutorial_next_value = f.Int("tutorial_next_value") };
			a.Tutorial.Set(r.tutorial_id, r.tutorial_next_value);
			r.tutorial_key = a.Tutorial.GetTableKey(r.tutorial_id);
			return Structured(r);
		}

		/// <summary>
		/// achieve_main, mandrakehousemain (review reward): claims a reward once; 514 when
		/// tutorial_current_value is not the server's value. Adds money/star/heart as sent.
		/// </summary>
		Reply ajax_TutorialRewardForCurrency(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			TutorialRewardForCurrencyResult r = new TutorialRewardForCurrencyResult {
				tutorial_id = f.Int("tutorial_id"), tutorial_current_value = f.Int("tutorial_current_value"), tutorial_next_value = f.Int("tutorial_next_value"),
				money = f.Int("money"), star = f.Int("star"), heart = f.Int("heart"),
			};
			if (a.Tutorial.Get(r.tutorial_id) != r.tutorial_current_value) r.result = (int)GlobalConsts.ErrorNumber.NEED_SYNC_TUTORIAL;
			else
			{
				a.Tutorial.Set(r.tutorial_id, r.tutorial_next_value);
				a.Money += r.money;
				a.Star += r.star;
				a.Heart += r.heart;
			}
			r.tutorial_key = a.Tutorial.GetTableKey(r.tutorial_id);
			return Structured(r);
		}

		// achieve_main: claims an item reward once; 514 as above. Adds item_count of item_id.
		Reply ajax_TutorialRewardForItem(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			TutorialRewardForItemResult r = new TutorialRewardForItemResult {
				tutorial_id = f.Int("tutorial_id"), tutorial_current_value = f.Int("tutorial_current_value"), tutorial_next_value = f.Int("tutorial_next_value"),
				item_id = f.Int("item_id"), item_count = f.Int("item_count"),
			};
			if (a.Tutorial.Get(r.tutorial_id) != r.tutorial_current_value) r.result = (int)GlobalConsts.ErrorNumber.NEED_SYNC_TUTORIAL;
			else
			{
				a.Tutorial.Set(r.tutorial_id, r.tutorial_next_value);
				a.Items.Inc(r.item_id, r.item_count);
			}
			r.tutorial_key = a.Tutorial.GetTableKey(r.tutorial_id);
			r.item_table_key = a.Items.GetTableKey(r.item_id);
			return Structured(r);
		}

		Reply ajax_GetTutorialValue(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			return Structured(new GetTutorialResult { tutorial_id = f.Int("tutorial_id"), tutorial_value = a.Tutorial.Get(f.Int("tutorial_id")) });
		}
	}
}
