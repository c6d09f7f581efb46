// Stand-in for the game server's garden calls: pods and harvests, pots, flower slots, cool-times, bugs and the daily reward.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>The daily reward list (7 days) ajax_GetDailyRewardList answers; item_type 1 = currency id 1/2/8, 2 = item.</summary>
		public List<DailyRewardList.DailyReward> DailyRewards = new List<DailyRewardList.DailyReward> {
			new DailyRewardList.DailyReward { day = 1, item_type = 1, item_id = 1, item_count = 100 },
			new DailyRewardList.DailyReward { day = 2, item_type = 1, item_id = 1, item_count = 200 },
			new DailyRewardList.DailyReward { day = 3, item_type = 1, item_id = 8, item_count = 1 },
			new DailyRewardList.DailyReward { day = 4, item_type = 2, item_id = 140, item_count = 1 },
			new DailyRewardList.DailyReward { day = 5, item_type = 1, item_id = 1, item_count = 500 },
			new DailyRewardList.DailyReward { day = 6, item_type = 1, item_id = 8, item_count = 2 },
			new DailyRewardList.DailyReward { day = 7, item_type = 1, item_id = 2, item_count = 5 },
		};

		Pod FindPod(Account a, long key)
		{
			foreach (Pod p in a.Pods.Values)
				if (p.Key == key) return p;
			return null;
		}

		static void Plant(Pod p, int mandrake, int rare, int seedType, int endTime)
		{
			p.Mandrake = mandrake;
			p.Rare = rare;
			p.SeedType = seedType;
			p.Start = DateTime.Now;
			p.EndTime = endTime;
			p.EndTimeOrigin = endTime;
		}

		/// <summary>
		/// flower.HarvestFlower: the harvested mandrake goes into the book (mandrake_table_type 0
		/// normal, 1 rare), inc_money and inc_heart_exp are added (a full gauge of max_heart_exp
		/// becomes a heart), and the next mandrake the client rolled is planted.
		/// </summary>
		Reply ajax_Harvest_v3(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			Pod p = FindPod(a, f.Long("pod_key"));
			HarvestResult_v2 r = new HarvestResult_v2 {
				pod_key = f.Long("pod_key"), pod_id = f.Int("pod_id"), harvest_id = f.Int("harvest_id"), harvest_rare = f.Int("harvest_rare"),
				mandrake_table_key = f.Long("mandrake_table_key"), next_id = f.Int("next_id"), next_endTime_scalar = f.Int("next_endTime_scalar"),
				next_endTime_origin = f.Int("next_endTime_scalar"), next_rare = f.Int("next_rare"), next_seed_type = f.Int("next_seed_type"),
				inc_money = f.Int("inc_money"), inc_heart_exp = f.Int("inc_heart_exp"), max_heart_exp = f.Int("max_heart_exp"),
			};
			if (p == null) return Structured(r);

			Slots book = f.Int("mandrake_table_type") == 0 ? a.BookNormal : a.BookRare;
			book.Inc(r.harvest_id, f.Int("harvest_total_count"));
			a.Money += r.inc_money;
			a.HeartExp += r.inc_heart_exp;
			if (r.max_heart_exp > 0 && a.HeartExp >= r.max_heart_exp)
			{
				a.HeartExp -= r.max_heart_exp;
				a.Heart++;
			}
			Plant(p, r.next_id, r.next_rare, r.next_seed_type, r.next_endTime_scalar);
			r.is_success = true;
			return Structured(r);
		}

		// flower_seed (buy): plants the chosen seed in the pod for money or star.
		Reply ajax_ChangeSeedForCurrency(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			ChangeSeedForCurrencyResult r = new ChangeSeedForCurrencyResult {
				pod_key = f.Long("pod_key"), mandrake_id = f.Int("mandrake_id"), endtime_scalar = f.Int("endtime_scalar"),
				rare = f.Int("rare"), seed_type = f.Int("seed_type"), money = f.Int("money"), star = f.Int("star"), start_time = DateTime.Now,
			};
			Pod p = FindPod(a, r.pod_key);
			if (p == null) r.result = (int)GlobalConsts.ErrorNumber.NEED_SNYC_FLOWERS;
			else if (!a.Pay(r.money, r.star)) r.result = (int)GlobalConsts.ErrorNumber.NEED_SYNC_CURRENCY;
			else Plant(p, r.mandrake_id, r.rare, r.seed_type, r.endtime_scalar);
			return Structured(r);
		}

		// flower_seed (item): plants a seed from the inventory; one item_id is used.
		Reply ajax_ChangeSeedForItem(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			ChangeSeedForItemResult r = new ChangeSeedForItemResult {
				pod_key = f.Long("pod_key"), mandrake_id = f.Int("mandrake_id"), endtime_scalar = f.Int("endtime_scalar"),
				rare = f.Int("rare"), seed_type = f.Int("seed_type"), item_id = f.Int("item_id"), start_time = DateTime.Now,
			};
			r.item_table_key = a.Items.GetTableKey(r.item_id);
			Pod p = FindPod(a, r.pod_key);
			if (p == null) r.result = (int)GlobalConsts.ErrorNumber.NEED_SNYC_FLOWERS;
			else if (a.Items.Get(r.item_id) < 1) r.result = (int)GlobalConsts.ErrorNumber.NEED_SYNC_INVENTORY;
			else
			{
				a.Items.Inc(r.item_id, -1);
				Plant(p, r.mandrake_id, r.rare, r.seed_type, r.endtime_scalar);
			}
			return Structured(r);
		}

		/// <summary>
		/// flowerBuyPanel: buys a flower slot; illust is the new slot-flag string. 517 when
		/// current_illust is not what the server holds, 511 when the price cannot be paid.
		/// </summary>
		Reply ajax_BuyIllust(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			BuyIllustResult r = new BuyIllustResult { illust = f["illust"], money = f.Int("money"), star = f.Int("star") };
			if (f["current_illust"] != a.Illust) r.result = (int)GlobalConsts.ErrorNumber.NEED_SYNC_ILLUST;
			else if (!a.Pay(r.money, r.star)) r.result = (int)GlobalConsts.ErrorNumber.NEED_SYNC_CURRENCY;
			else a.Illust = r.illust;
			return Structured(r);
		}

		Reply ajax_GetCurrency(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			return Structured(new GetCurrencyResult { money = a.Money, star = a.Star, heart = a.Heart });
		}

		Reply ajax_GetIllust(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			return Structured(new GetIllustResult { illust = a.Illust });
		}

		/// <summary>
		/// Shortens growing times by reduce_time seconds. type 1 sprinkler (all pods; cool-time 1
		/// starts again with next_sprinkler_time), 2 finish one pod now for star, 3 watering cans on
		/// one pod (item_count of item_id used), 4 rain (all pods). flowerDatas = the pods changed.
		/// </summary>
		Reply ajax_ReduceTime_v2(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			ReduceTimeResult r = new ReduceTimeResult {
				type = f.Int("type"), star = f.Int("star"), item_table_key = f.Long("item_table_key"), item_id = f.Int("item_id"),
				item_count = f.Int("item_count"), pod_key = f.Long("pod_key"), reduce_time = f.Int("reduce_time"),
				next_sprinkler_time = f.Int("next_sprinkler_time"), flowerDatas = new List<FlowerDataList2.FlowerData>(),
			};
			List<Pod> pods = new List<Pod>();
			if (r.type == 2 || r.type == 3)
			{
				Pod p = FindPod(a, r.pod_key);
				if (p == null) return Structured(r);
				pods.Add(p);
			}
			else pods.AddRange(a.Pods.Values);

			if (r.type == 2)
			{
				if (a.Star < r.star) return Structured(r);
				a.Star -= r.star;
				pods[0].EndTime = Seconds(DateTime.Now - pods[0].Start);
			}
			else
			{
				if (r.type == 3)
				{
					if (a.Items.Get(r.item_id) < r.item_count) return Structured(r);
					a.Items.Inc(r.item_id, -r.item_count);
				}
				foreach (Pod p in pods) p.EndTime = Math.Max(0, p.EndTime - r.reduce_time);
				if (r.type == 1)
				{
					CoolTime c;
					if (!a.CoolTimes.TryGetValue(1, out c)) a.CoolTimes[1] = c = new CoolTime { Id = 1 };
					c.Start = DateTime.Now;
					c.EndTime = r.next_sprinkler_time;
				}
			}
			foreach (Pod p in pods) r.flowerDatas.Add(FlowerData(p));
			r.is_success = true;
			return Structured(r);
		}

		/// <summary>
		/// potbuybtn (pod_level 1) and potupgradeconfirm (level + 1). 518 when current_pod_level is
		/// not the server's, 511 when the price cannot be paid.
		/// </summary>
		Reply ajax_UpgradePodLevel(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			UpgradePodResult r = new UpgradePodResult { pod_number = f.Short("pod_number"), pod_level = f.Short("pod_level"), money = f.Int("money"), star = f.Int("star") };
			if (r.pod_number < 1 || r.pod_number > 4 || a.PotLevel[r.pod_number] != f.Int("current_pod_level")) r.result = (int)GlobalConsts.ErrorNumber.NEED_SYNC_POD_LEVEL;
			else if (!a.Pay(r.money, r.star)) r.result = (int)GlobalConsts.ErrorNumber.NEED_SYNC_CURRENCY;
			else a.PotLevel[r.pod_number] = r.pod_level;
			return Structured(r);
		}

		Reply ajax_GetPodLevel(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			return Structured(new GetPodLevelResult { pod_1 = (short)a.PotLevel[1], pod_2 = (short)a.PotLevel[2], pod_3 = (short)a.PotLevel[3], pod_4 = (short)a.PotLevel[4] });
		}

		// main_heartLight: the heart lamp gives gain_heart hearts; its cool-time starts again for endtime seconds.
		Reply ajax_GainHeartForCoolTime(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			int id = f.Int("id");
			a.Heart += f.Int("gain_heart");
			a.CoolTimes[id] = new CoolTime { Id = id, ItemId = f.Int("item_id"), Start = DateTime.Now, EndTime = f.Int("endtime") };
			return Structured(new GainHeartForCoolTimeResult { is_success = true, gain_heart = f.Int("gain_heart") });
		}

		// bug_ladybug, spider: the coins or stars a caught bug dropped.
		Reply ajax_IncShortEvent(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			IncShortEventResult r = new IncShortEventResult { money = f.Int("money"), star = f.Int("star") };
			a.Money += r.money;
			a.Star += r.star;
			return Structured(r);
		}

		// ini_infowindow: pays to end a cool-time now.
		Reply ajax_ReduceCoolTime(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			ReduceCoolTimeResult r = new ReduceCoolTimeResult { id = f.Int("id"), item_id = f.Int("item_id"), money = f.Int("money"), star = f.Int("star") };
			if (a.Pay(r.money, r.star))
			{
				a.CoolTimes[r.id] = new CoolTime { Id = r.id, ItemId = r.item_id, Start = DateTime.Now, EndTime = 0 };
				r.is_success = true;
			}
			return Structured(r);
		}

		/// <summary>
		/// ini_infowindow (upgrade an install item: the next level's id and item, endtime 0) and
		/// shop_detail (a month seed on cool-time 3 for endtime seconds). The cool-time takes item_id
		/// and starts over with endtime seconds left.
		/// </summary>
		Reply ajax_ChangeCoolTimeInfo_v2(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			ChangeCoolTimeInfoResult r = new ChangeCoolTimeInfoResult { id = f.Int("id"), item_id = f.Int("item_id"), endtime = f.Int("endtime"), money = f.Int("money"), star = f.Int("star") };
			if (a.Pay(r.money, r.star))
			{
				a.CoolTimes[r.id] = new CoolTime { Id = r.id, ItemId = r.item_id, Start = DateTime.Now, EndTime = r.endtime };
				r.is_success = true;
			}
			return Structured(r);
		}

		// get_mandrake_pot: buys a mandrake the book lacks (mandrake_type 0 normal, 1 rare) for use_money/use_star.
		Reply ajax_IncMandrakeForCurrency(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			IncMandrakeCurrencyResult r = new IncMandrakeCurrencyResult {
				mandrake_type = f.Short("mandrake_type"), mandrake_table_key = f.Long("mandrake_table_key"), mandrake_id = f.Int("mandrake_id"),
				use_money = f.Int("use_money"), use_star = f.Int("use_star"),
			};
			if (!a.Pay(r.use_money, r.use_star)) r.result = (int)GlobalConsts.ErrorNumber.NEED_SYNC_CURRENCY;
			else (r.mandrake_type == 0 ? a.BookNormal : a.BookRare).Inc(r.mandrake_id, 1);
			return Structured(r);
		}

		// main.LoadDailyRewardList (version "0"): the reward of each of the 7 days.
		Reply ajax_GetDailyRewardList(Form f)
		{
			return Structured(new DailyRewardList { result = 0, version = "1", rewardList = DailyRewards });
		}

		/// <summary>
		/// daily_reward_main: grants the reward of reward_day (the item the client sends) once a day;
		/// 521 when it is not today's day or was taken already. reset_consecutive_play_day 1 (day 7)
		/// starts the run again tomorrow.
		/// </summary>
		Reply ajax_AcquireDailyReward(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			AcquireDailyRewardResult r = new AcquireDailyRewardResult {
				reward_day = f.Short("reward_day"), item_id = f.Int("item_id"), item_type = f.Short("item_type"),
				item_count = f.Int("item_count"), reset_consecutive_play_day = f.Short("reset_consecutive_play_day"),
			};
			if (a.RewardToday || r.reward_day != a.PlayDays || a.LastPlayDay != DateTime.Today)
			{
				r.result = (int)GlobalConsts.ErrorNumber.NEED_SYNC_DAILYREWARD;
				return Structured(r);
			}
			if (r.item_type == 1) a.AddCurrency(r.item_id, r.item_count);
			else a.Items.Inc(r.item_id, r.item_count);
			a.RewardToday = true;
			if (r.reset_consecutive_play_day == 1) a.ResetPlayDays = true;
			return Structured(r);
		}
	}
}
