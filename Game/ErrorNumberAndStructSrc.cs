/*
 * Declares plain field-only structs that carry the outcome and data of game requests such as daily
 * rewards, coupons, story and illustration purchases, harvests, mail, tutorials and wild flowers,
 * plus the shared code tables they report with. Structs that have a nested Result enum keep their
 * outcome in an Int32 result field. Each Result member takes its value by casting a
 * GlobalConsts.ErrorNumber member, so the same code compares equal across every struct and the
 * global table. Other structs report with a bool flag such as is_success or success instead. No
 * struct has methods, so any checking of ranges or nulls is left to the code that fills and reads
 * them.
 */
using System;
using System.Collections.Generic;

public struct ResultUUID {
    public String uuid;
}

public struct AcquireDailyRewardResult {
    /// <summary>
    /// Each member is cast from ErrorNumber, so a raw result of 522 reads as
    /// NEED_SYNC_USERPUBLICDATA here and as ErrorNumber.NEED_SYNC_USERPUBLICDATA globally. Casting
    /// any other int to Result still compiles but matches no named member.
    /// </summary>
    public enum Result {
        Success = (Int32)GlobalConsts.ErrorNumber.Success,
        NEED_SYNC_USERPUBLICDATA = (Int32)GlobalConsts.ErrorNumber.NEED_SYNC_USERPUBLICDATA,
        NEED_SYNC_DAILYREWARD = (Int32)GlobalConsts.ErrorNumber.NEED_SYNC_DAILYREWARD,
    }
    /// <summary>
    /// A default-constructed struct has result 0, which equals Success, so an unfilled result looks
    /// like a successful one.
    /// </summary>
    public Int32 result;
    public short reward_day;
    public Int32 item_id;
    public short item_type;
    public Int32 item_count;
    public short reset_consecutive_play_day;
}

public struct AcquireCouponReward {
    /// <summary>
    /// Listing order here has no effect on values. COUPON_ALREADY_USED is listed before
    /// COUPON_ALREADY_EXPIRED but is 605 against 603, because each value comes from the ErrorNumber
    /// cast.
    /// </summary>
    public enum Result {
		Success = (Int32)GlobalConsts.ErrorNumber.Success,
        COUPON_INVALID = (Int32)GlobalConsts.ErrorNumber.COUPON_INVALID,
        COUPON_NOTEXIST_REWARD = (Int32)GlobalConsts.ErrorNumber.COUPON_NOTEXIST_REWARD,
        COUPON_ALREADY_USED = (Int32)GlobalConsts.ErrorNumber.COUPON_ALREADY_USED,
        COUPON_ALREADY_USED_SAME_EVENT = (Int32)GlobalConsts.ErrorNumber.COUPON_ALREADY_USED_SAME_EVENT,
        COUPON_ALREADY_EXPIRED = (Int32)GlobalConsts.ErrorNumber.COUPON_ALREADY_EXPIRED,
    }
    public Int32            result;
    public Int32            item_id;
    public short            item_type;
    public Int32            item_count;	
}

public struct BuyStoryResult {
	public enum Result {
		Success = (Int32)GlobalConsts.ErrorNumber.Success,
		NEED_SYNC_CURRENCY = (Int32)GlobalConsts.ErrorNumber.NEED_SYNC_CURRENCY,
		NEED_SYNC_STORY = (Int32)GlobalConsts.ErrorNumber.NEED_SYNC_STORY,
	}
	public Int32 result;
	public string story;
	public Int16 story_group_idx;
	public Int32 money;
	public Int32 star;
	public Int32 heart;
}

/// <summary>
/// Same codes and key fields as BuyStoryResult; the three currency fields here are named use_money,
/// use_star and use_heart instead of money, star and heart.
/// </summary>
public struct BuyStoryResult_v2 {
	public enum Result {
		Success = (Int32)GlobalConsts.ErrorNumber.Success,
		NEED_SYNC_CURRENCY = (Int32)GlobalConsts.ErrorNumber.NEED_SYNC_CURRENCY,
		NEED_SYNC_STORY = (Int32)GlobalConsts.ErrorNumber.NEED_SYNC_STORY,
	}
	public Int32 result;
	public string story;
	public Int16 story_group_idx;
	public Int32 use_money;
	public Int32 use_star;
    public Int32 use_heart;
}

public struct BuyIllustResult
{
	public enum Result {
		Success = (Int32)GlobalConsts.ErrorNumber.Success,
		NEED_SYNC_CURRENCY = (Int32)GlobalConsts.ErrorNumber.NEED_SYNC_CURRENCY,
		NEED_SYNC_ILLUST = (Int32)GlobalConsts.ErrorNumber.NEED_SYNC_ILLUST,
	}
	public Int32 result;
	public string illust;
	public Int32 money;
	public Int32 star;
};

public struct GetStoryResult
{
	public Int16 story_group_idx;
	public string story;
}

public struct GetPodLevelResult
{
	public Int16 pod_1;
	public Int16 pod_2;
	public Int16 pod_3;
	public Int16 pod_4;
};

public struct GetIllustResult
{
	public string illust;
};

public struct GetInventoryResult
{
	public Int32 item_id;
	public Int32 item_count;
};


public struct GetFlowersResult
{
	public FlowerDataList2.FlowerData flower;
};

public struct GetTutorialResult {
    public Int32 tutorial_id;
    public Int32 tutorial_value;
}

public struct GetCurrencyResult
{
	public Int32 money;
	/// <summary>
	/// 유료인데, 클라에선 게임머니로만 보여짐. //
	/// </summary>
	public Int32 star;
	public Int32 heart;
};

/// <summary>
/// Mixes an account-range code with a sync code: WrongMandrakeTableKey is 505 while
/// NEED_SYNC_CURRENCY is 511.
/// </summary>
public struct IncMandrakeCurrencyResult {
    public enum Result {
		Success = (Int32)GlobalConsts.ErrorNumber.Success,
		WrongMandrakeTableKey = (Int32)GlobalConsts.ErrorNumber.WrongMandrakeTableKey,
        NEED_SYNC_CURRENCY = (Int32)GlobalConsts.ErrorNumber.NEED_SYNC_CURRENCY,
	}
    public Int32 result;
    public short mandrake_type;
    public long mandrake_table_key;
	public Int32 mandrake_id;
	public Int32 use_money;
    public Int32 use_star;
};

public struct ChangeNickResult {
	public enum Result {
		Success = (Int32)GlobalConsts.ErrorNumber.Success,
		SAME_NICK = (Int32)GlobalConsts.ErrorNumber.SAME_NICK,
		NEED_SYNC_CURRENCY = (Int32)GlobalConsts.ErrorNumber.NEED_SYNC_CURRENCY,
	}
	public Int32 result;
	public Int32 use_star;
	public string nick;
};

public struct RecvMailForCurrencyResult
{
	public enum Result {
		Success = (Int32)GlobalConsts.ErrorNumber.Success,
		NEED_SYNC_CURRENCY = (Int32)GlobalConsts.ErrorNumber.NEED_SYNC_CURRENCY,
		/// <summary>
		/// Must be spelled NEED_SNYC_MAIL to match the ErrorNumber member it is cast from.
		/// </summary>
		NEED_SNYC_MAIL = (Int32)GlobalConsts.ErrorNumber.NEED_SNYC_MAIL,
	}
	public Int32 result;
	public long mail_key;
	public Int32 money;
	public Int32 star;
	public Int32 heart;
};

public struct RecvMailForItemResult
{
	public enum Result {
		Success = (Int32)GlobalConsts.ErrorNumber.Success,
		NEED_SYNC_INVENTORY = (Int32)GlobalConsts.ErrorNumber.NEED_SYNC_INVENTORY,
		NEED_SNYC_MAIL = (Int32)GlobalConsts.ErrorNumber.NEED_SNYC_MAIL,
	}
	public Int32 result;
	public long mail_key;
	public long item_table_key;
	public Int32 item_id;
	public Int32 item_count;
};

public struct RecvPresentFromFriendResult
{
	public enum Result
	{
		Success = (Int32)GlobalConsts.ErrorNumber.Success,
		NEED_SYNC_FRIEND = (Int32)GlobalConsts.ErrorNumber.NEED_SYNC_FRIEND,
		NEED_SYNC_INVENTORY = (Int32)GlobalConsts.ErrorNumber.NEED_SYNC_INVENTORY,
	}
	public Int32 result;
	public string uuid_friend;
	public Int32 item_id;
	public long item_table_key;
	public Int32 item_count;
};

/// <summary>
/// Same codes as RecvPresentFromFriendResult with the members listed in swapped order, which does
/// not change their values. It has no uuid_friend field.
/// </summary>
public struct RecvPresentFromFriendAllResult
{
	public enum Result
	{
		Success = (Int32)GlobalConsts.ErrorNumber.Success,
		NEED_SYNC_INVENTORY = (Int32)GlobalConsts.ErrorNumber.NEED_SYNC_INVENTORY,
		NEED_SYNC_FRIEND = (Int32)GlobalConsts.ErrorNumber.NEED_SYNC_FRIEND,
	}
	public Int32 result;
	public Int32 item_id;
	public long item_table_key;
	public Int32 item_count;
};


/// <summary>
/// Shares tutorial_key, tutorial_id and the current and next values with the currency variant below
/// and with TutorialIncValueResult. It adds an item table key, id and count where the currency
/// variant adds money, star and heart.
/// </summary>
public struct TutorialRewardForItemResult
{
	public enum Result
	{
		Success = (Int32)GlobalConsts.ErrorNumber.Success,
		NEED_SYNC_INVENTORY = (Int32)GlobalConsts.ErrorNumber.NEED_SYNC_INVENTORY,
		NEED_SYNC_TUTORIAL = (Int32)GlobalConsts.ErrorNumber.NEED_SYNC_TUTORIAL,
	}
	public Int32 result;
	public long tutorial_key;
	public Int32 tutorial_id;
	public Int32 tutorial_current_value;
	public Int32 tutorial_next_value;
	public long item_table_key;
	public Int32 item_id;
	public Int32 item_count;
};

public struct TutorialRewardForCurrencyResult
{
	public enum Result
	{
		Success = (Int32)GlobalConsts.ErrorNumber.Success,
		NEED_SYNC_CURRENCY = (Int32)GlobalConsts.ErrorNumber.NEED_SYNC_CURRENCY,
		NEED_SYNC_TUTORIAL = (Int32)GlobalConsts.ErrorNumber.NEED_SYNC_TUTORIAL,
	}
	public Int32 result;
	public long tutorial_key;
	public Int32 tutorial_id;
	public Int32 tutorial_current_value;
	public Int32 tutorial_next_value;
	public Int32 money;
	public Int32 star;
	public Int32 heart;
};

public struct TutorialIncValueResult
{
	public enum Result
	{
		Success = (Int32)GlobalConsts.ErrorNumber.Success,
		NEED_SYNC_TUTORIAL = (Int32)GlobalConsts.ErrorNumber.NEED_SYNC_TUTORIAL,
	}
	public Int32 result;
	public long tutorial_key;
	public Int32 tutorial_id;
	public Int32 tutorial_current_value;
	public Int32 tutorial_next_value;
};

public struct UpgradePodResult
{
	public enum Result
	{
		Success = (Int32)GlobalConsts.ErrorNumber.Success,
		NEED_SYNC_CURRENCY = (Int32)GlobalConsts.ErrorNumber.NEED_SYNC_CURRENCY,
		NEED_SYNC_POD_LEVEL = (Int32)GlobalConsts.ErrorNumber.NEED_SYNC_POD_LEVEL,
	}
	public Int32 result;
	public short pod_number;
	public short pod_level;
	public Int32 money;
	public Int32 star;
};

/// <summary>
/// Reports with is_success rather than a result code, unlike ChangeSeedForCurrencyResult and
/// ChangeSeedForItemResult below. change_type is a plain Int32 with no enum tied to it in this
/// code.
/// </summary>
public struct ChangeSeedResult {
    public bool is_success;

    public Int32 pod_id;
    public Int32 mandrake_id;
    public Int32 endtime_scalar;
    public Int32 seed_type;
    public Int32 rare;

    public Int32 change_type;
    public Int32 used_star;
    public Int32 used_money;
    public long used_item_table_key;
    public Int32 used_item_id;
};

public struct ChangeSeedForCurrencyResult {
    public enum Result {
        Success = (Int32)GlobalConsts.ErrorNumber.Success,
        NEED_SYNC_CURRENCY = (Int32)GlobalConsts.ErrorNumber.NEED_SYNC_CURRENCY,
        NEED_SNYC_FLOWERS = (Int32)GlobalConsts.ErrorNumber.NEED_SNYC_FLOWERS,
    }
    public Int32 result;
    public long pod_key;
    public Int32 mandrake_id;
    /// <summary>
    /// Start time is a full DateTime while endtime_scalar is an Int32, so the two are stored in
    /// different forms.
    /// </summary>
    public DateTime start_time;
    public Int32 endtime_scalar;
    public Int32 rare;
    public Int32 seed_type;
    public Int32 money;
    public Int32 star;
};

public struct ChangeSeedForItemResult {
    public enum Result {
        Success = (Int32)GlobalConsts.ErrorNumber.Success,
        NEED_SYNC_INVENTORY = (Int32)GlobalConsts.ErrorNumber.NEED_SYNC_INVENTORY,
        NEED_SNYC_FLOWERS = (Int32)GlobalConsts.ErrorNumber.NEED_SNYC_FLOWERS,
    }
        public Int32 result;
    public long pod_key;
    public Int32 mandrake_id;
    public DateTime start_time;
    public Int32 endtime_scalar;
    public Int32 rare;
    public Int32 seed_type;
    public long item_table_key;
    public Int32 item_id;
};

public struct ReduceTimeResult {
    public bool is_success;

    public Int32 type;
    public Int32 star;
    public long item_table_key;
    public Int32 item_id;
    public Int32 item_count;
    public long pod_key;
    public Int32 reduce_time;
    public Int32 next_sprinkler_time;

    /// <summary>
    /// A reference field, so a new ReduceTimeResult has flowerDatas null until it is assigned.
    /// Readers must check for null before iterating.
    /// </summary>
    public List<FlowerDataList2.FlowerData> flowerDatas;
};

public struct IncShortEventResult
{
	public Int32 star;
	public Int32 money;
};

public struct ItemReward {
    public bool is_success;
    public Int32 item_id;
    public Int32 item_count;
    /// <summary>
    /// Byte limits item_type to 0 through 255, unlike the short item_type fields in the reward
    /// structs above.
    /// </summary>
    public Byte item_type;
};

/// <summary>
/// These four values are set directly and are not taken from ErrorNumber. A default result of 0
/// therefore matches none of them rather than meaning success.
/// </summary>
public struct CheckUsedPayment {
    public enum Result {
		UnknownFailed =	1,
		Lower =			2,
		Equal =			3,
		Upper =			4	,
    }
    public Int32 result;
};

/// <summary>
/// Only groups two enums. The nested ItemType here is a different type from the top-level ItemType
/// at the end of the file.
/// </summary>
public static class GlobalConsts {
    public enum ErrorNumber : int {
        /// <summary>
        /// Negative codes are exception kinds and 0 is success. 5xx covers account and sync states,
        /// 6xx covers coupons, and four-digit codes cover requests, push, Facebook, blocking and
        /// SQL execution.
        /// </summary>
        ASP_Exception = -2,
        SQL_Exception = -1,

        Success = 0,
        SQL_Unkown = 1,

        SQL_NotExist_Owner = 10,

        Invalid_UUID = 201,
        Invalid_InputParammeter = 202,

        NotAValidPurchaseToken = 203,
        InsufficientAmountOfPayment = 204,

        NotExistAccountFromID = 500,
        IsExistAccountFromID = 501,
        NotExistAccountFromUUID = 502,
        IsExistAccountFromUUID = 503,
        WrongPassword = 504,
        WrongMandrakeTableKey = 505,

        /// <summary>
        /// The NEED_SYNC family runs without gaps from 510 to 522. Each result struct reuses only
        /// the subset that applies to its request.
        /// </summary>
        NEED_SYNC = 510,
        NEED_SYNC_CURRENCY = 511,
        NEED_SNYC_FLOWERS = 512,
        NEED_SNYC_MAIL = 513,
        NEED_SYNC_TUTORIAL = 514,
        NEED_SYNC_INVENTORY = 515,
        NEED_SYNC_STORY = 516,
        NEED_SYNC_ILLUST = 517,
        NEED_SYNC_POD_LEVEL = 518,
		NEED_SYNC_FRIEND = 519,
		NEED_SYNC_SHOP = 520,
        NEED_SYNC_DAILYREWARD = 521,
        NEED_SYNC_USERPUBLICDATA = 522,

        SHOP_SAME_VERSION = 530,
        DAILYREWARD_SAME_VERSION = 531,

        SAME_NICK = 532,
        FRIEND_FULL = 533,
        FRIEND_TARGET_FULL = 534,

        COUPON_INVALID = 601,
        COUPON_NOTEXIST_REWARD = 602,
        COUPON_ALREADY_EXPIRED = 603,
        COUPON_ALREADY_USED_SAME_EVENT = 604,
        COUPON_ALREADY_USED = 605,

        /// <summary>
        /// Values in this group are not in numeric order in the listing: 1033 through 1040 appear
        /// after 1300 and 1302, so group codes by value, not by position.
        /// </summary>
        UnkownException = 1300,
        WrongRequest_WrongBrower = 1302,
        WrongRequest_GET = 1033,

        Failed_IOSPush	= 1034,
        Failed_AndroidPush=1035,

        Failed_Regist_Facebook = 1036,

        INSERT_BLOCK_USER = 1037,
        REQUEST_FROM_BLOCK_USER = 1038,

        FAILED_CERTIFY_FACEBOOK = 1039,
        Failed_Excute_SQL = 1040,

    }

    /// <summary>
    /// Shares numbers with the top-level ItemType but not meanings. Casting
    /// GlobalConsts.ItemType.Inventory (2) to the other enum gives STAR (2), so the two enums
    /// should not be cast between each other.
    /// </summary>
    public enum ItemType : int {
        UserData = 1,
        Inventory = 2,
        Mandrake_Normal = 3,
        Mandrake_Rare = 4,
    }
};

public struct DeleteAccountResult {
    public enum Result {
		Success = (Int32)GlobalConsts.ErrorNumber.Success,
		NotExistAccountFromUUID = (Int32)GlobalConsts.ErrorNumber.NotExistAccountFromUUID,
	}
    public Int32 result;
};

public struct AccountInfo {
    public Int32 accountType;
    public string accountID;
}

/// <summary>
/// Same as AccountInfo plus a 64-bit key, the same width as the key in UserUniqueKey and
/// CreateAccountResult.
/// </summary>
public struct AccountInfo_v2 {
    public Int32 accountType;
    public string accountID;
    public Int64 key;
}

public struct UserUniqueKey {
    public string uuid;
    public Int64 key;
}

public struct CreateAccountResult {
    public string uuid;
    public Int64 key;
    public string user_data;
}

public struct HarvestResult {
    public bool is_success;
    public Int64 pod_key;
    public Int32 pod_id;
    public Int32 harvest_id;
    public Int32 harvest_rare;
    public Int32 harvest_total_count;
    public long mandrake_table_key;
    public Int32 next_id;
    public Int32 next_endTime_scalar;
    public Int32 next_endTime_origin;
    public Int32 next_seed_type;
    public Int32 next_rare;
    public Int32 money;
    public Int32 heart;
    public Int32 heart_exp;
};

/// <summary>
/// Compared with HarvestResult, this version drops harvest_total_count, money, heart and heart_exp
/// and adds inc_money, inc_heart_exp and max_heart_exp.
/// </summary>
public struct HarvestResult_v2 {
    public bool is_success;
    public Int64 pod_key;
    public Int32 pod_id;
    public Int32 harvest_id;
    public Int32 harvest_rare;
    public long mandrake_table_key;
    public Int32 next_id;
    public Int32 next_endTime_scalar;
    public Int32 next_endTime_origin;
    public Int32 next_seed_type;
    public Int32 next_rare;
    public Int32 inc_money;
    public Int32 inc_heart_exp;
    public Int32 max_heart_exp;
};

public struct MailInfo {
    public Int32 count;
    public Int32 item_not_recv_count;
};

/// <summary>
/// Wraps a single list, which is null in a default-constructed value until it is assigned.
/// </summary>
public struct MyWildFlowerList {
    public List<WildFlower> list;
};

public struct RequestAddWildFlowerResult {
    public bool added;
    public WildFlower wild_flower;
};

public struct RequestHelpWildFlowerResult {
    public bool success;
    public long wild_flower_key;
    public List<WildFlower> list;
};

/// <summary>
/// Gauge and heart are short, so each field holds -32768 through 32767.
/// </summary>
public struct InceaseWildFlowerGaugeResult {
    public long wild_flower_key;
    public short current_gauge;
    public short using_heart;
};

public struct HelpToFriendWildFlowerResult {
    public bool success;
    public string uuid_friend;
    public Int32 money;
    public Int32 star;
};

public struct WildFlowerHarvestResult {
    public bool success;
    public long wild_flower_key;
    public Int32 mandrake_id;
    public Int32 rare;
    public Int32 money;
};

/// <summary>
/// Carries both the slot (a short) and the list of WildFlower entries. The list is null unless it
/// is set.
/// </summary>
public struct ExpireWildFlowerResult {
    public bool success;
    public long wild_flower_key;
    public short slot;
    public Int32 money;
    public Int32 star;
    public List<WildFlower> list;
};

/// <summary>
/// Values are not contiguous: 0, 1, 2, 8 and 140, with NONE at -1. default(ItemType) is therefore
/// CASH (0), not NONE.
/// </summary>
public enum ItemType : int {
    CASH = 0,
    COIN = 1,
    STAR = 2,
    HEART = 8,
    WATERINGCAN = 140,
    NONE = -1,
};
