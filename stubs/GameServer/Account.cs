// Stand-in for the game server's stored data: what it keeps per account (uuid), in memory only.
using System;
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>
	/// Everything the server keeps for one player. New accounts start as the client's own defaults
	/// (msystem.LoadUserData: 50 coins, 20 stars, pots 1 and 2 at level 1): 16 pods with the starter
	/// mandrake (id 0) ready to harvest, an empty wild-flower slot, 16 flower-slot flags and 149 story
	/// flags per group, all 0.
	/// </summary>
	public class Account
	{
		public string Uuid;
		public long UserKey;
		/// <summary>0 guest, 1 Facebook, 2 own id and password (AccountInfo_v2.accountType).</summary>
		public int AccountType;
		public string Id, Password, Question, Answer;
		public string FacebookId;
		/// <summary>Nickname and comment are kept URL-escaped, as the client sends them and reads them back.</summary>
		public string Nickname = "", Comment = "";
		public int Avata = 1, AvataIllust, CntMandrake, CntIllust;
		public string Push = "Enable", PushToken;
		public int DeviceType;
		public bool Blocked;
		public DateTime LastLogin = DateTime.Now;

		// currency and pots (udata: coin, star, pot 1..4, heart exp, heart)
		public int Money = 50, Star = 20, HeartExp, Heart;
		public int[] PotLevel = { 0, 1, 1, 0, 0 };

		// slot lists (ubookn, ubookr, useed, ututorial)
		public Slots BookNormal = new Slots(), BookRare = new Slots(), Items = new Slots(), Tutorial = new Slots();
		/// <summary>uillust: the bought flower-slot flags, "IllUST#DATA_f1_..._f16".</summary>
		public string Illust;
		/// <summary>uevent1..3: story flags per group, "EVENTDATA_f1_..._f149"; index 0 unused.</summary>
		public string[] Story = new string[4];

		public Dictionary<int, Pod> Pods = new Dictionary<int, Pod>();
		public Dictionary<int, CoolTime> CoolTimes = new Dictionary<int, CoolTime>();
		public List<Mail> Mails = new List<Mail>();

		public List<string> Friends = new List<string>();
		/// <summary>uuids of players who asked to be this player's friend.</summary>
		public List<string> Requests = new List<string>();
		/// <summary>Presents waiting to be taken, by sender uuid.</summary>
		public Dictionary<string, int> Presents = new Dictionary<string, int>();
		/// <summary>The day this player last sent a present to each friend.</summary>
		public Dictionary<string, DateTime> PresentSent = new Dictionary<string, DateTime>();

		public WildSlot Wild = new WildSlot();

		// daily reward
		public int PlayDays;
		public DateTime LastPlayDay;
		public bool RewardToday, ResetPlayDays;

		public List<PaidPurchase> Paid = new List<PaidPurchase>();

		public Account()
		{
			Illust = "IllUST#DATA" + Zeros(16);
			for (int g = 1; g <= 3; g++) Story[g] = "EVENTDATA" + Zeros(149);
			for (int id = 1; id <= 16; id++) Pods[id] = new Pod { Key = Server.NewKey(), Id = id, Start = DateTime.Now };
		}

		static string Zeros(int n)
		{
			string s = string.Empty;
			for (int i = 0; i < n; i++) s += "_0";
			return s;
		}

		/// <summary>Takes the money and stars asked when both are there; false, and nothing taken, when they are not.</summary>
		public bool Pay(int money, int star)
		{
			if (Money < money || Star < star) return false;
			Money -= money;
			Star -= star;
			return true;
		}

		/// <summary>udata as msystem.LoadUserData reads it.</summary>
		public string UserData()
		{
			return string.Format("USER#DATA_{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}", Money, Star, PotLevel[1], PotLevel[2], PotLevel[3], PotLevel[4], HeartExp, Heart);
		}

		/// <summary>Adds a currency by the client's user-data index: 1 coin, 2 star, 8 heart.</summary>
		public void AddCurrency(int index, int amount)
		{
			switch (index)
			{
				case 1: Money += amount; break;
				case 2: Star += amount; break;
				case 8: Heart += amount; break;
			}
		}
	}

	/// <summary>A DataSlotList on the server side; wire text "id:key:value" joined by ",".</summary>
	public class Slots
	{
		public class Slot { public int Id; public long Key; public int Value; }
		public List<Slot> List = new List<Slot>();

		public Slot Find(int id)
		{
			foreach (Slot s in List) if (s.Id == id) return s;
			return null;
		}

		public int Get(int id)
		{
			Slot s = Find(id);
			return s == null ? 0 : s.Value;
		}

		public void Set(int id, int value)
		{
			Slot s = Find(id);
			if (s == null) List.Add(s = new Slot { Id = id, Key = Server.NewKey() });
			s.Value = value;
		}

		public void Inc(int id, int delta)
		{
			Set(id, Get(id) + delta);
		}

		public long GetTableKey(int id)
		{
			Slot s = Find(id);
			return s == null ? 0 : s.Key;
		}

		public override string ToString()
		{
			List<string> parts = new List<string>();
			foreach (Slot s in List) parts.Add(s.Id + ":" + s.Key + ":" + s.Value);
			return string.Join(",", parts);
		}
	}

	/// <summary>A flower pod (1..16): the mandrake growing in it, planted at Start, ready EndTime seconds later.</summary>
	public class Pod
	{
		public long Key;
		public int Id;
		public int Mandrake, Rare, SeedType;
		public DateTime Start;
		public int EndTime, EndTimeOrigin;
	}

	/// <summary>A cool-time (1 rain, 2 heart lamp, 3 month seed): item ItemId, started at Start, over after EndTime seconds.</summary>
	public class CoolTime
	{
		public int Id, ItemId;
		public DateTime Start;
		public int EndTime;

		public int RestTime()
		{
			int rest = EndTime - (int)Math.Floor((DateTime.Now - Start).TotalSeconds);
			return rest < 0 ? 0 : rest;
		}
	}

	/// <summary>A mail with an attachment: ItemType 1 currency (ItemId 1 coin, 2 star, 8 heart), 2 inventory item.</summary>
	public class Mail
	{
		public long Idx;
		public short ItemType;
		public int ItemId, ItemCount;
		public bool Received;
		public DateTime Sent;
		public string Title, Message;
	}

	/// <summary>The player's wild-flower slot; State as WildFlower.State (1 Empty, 2 Exist, 3 RequestedHelping).</summary>
	public class WildSlot
	{
		public long Key = Server.NewKey();
		public int SeedId;
		public short Slot = 1;
		public short NeedMinGauge, BonusFromMandrake, BonusFromIllust, CurrentGauge, MaxGauge;
		public DateTime ExpireAt;
		public int NextStart;
		public short State = (short)WildFlower.State.Empty;
		public int AcquiredMandrakeId, AcquiredRare;
		/// <summary>uuids of friends who helped the flower now in the slot.</summary>
		public List<string> Helpers = new List<string>();
	}

	/// <summary>A store purchase a test recorded as paid (the billing stand-in never pays on its own).</summary>
	public class PaidPurchase
	{
		public string IapId;
		public int Amount;
		public bool Used;
	}
}
