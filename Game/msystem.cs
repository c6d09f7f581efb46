/*
 * Rolls mandrake harvests, tracks collection progress and stores game state for a mandrake-growing
 * game, reading table rows from OwlDataAssetManager and keeping its state on the shared
 * Memory.Instance. Flower, cooldown, user, event and illustration records are strings of the form
 * "TAG_field_field…": each load method splits on '_' and each save method rebuilds the string with
 * string.Format, so callers must load, modify and then save. Book counts, shop inventory and
 * tutorial counters live in keyed containers reached through Get, Set and Inc. Integer rolls use
 * UnityEngine.Random.Range, whose upper bound is exclusive. Stored identity and ad-purchase values
 * are checked by comparing a stored check string with one GetSHA1 computes again.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Collections.Generic;
using OwlCodeExtensions;
using OwlDataAssetComponent;
using System.Security.Cryptography;

public static class msystem
{
    /// <summary>
    /// Appends CryptOcode to the input, encodes it with Encoding.Default, and joins the decimal
    /// value of each hash byte with no padding or separator. For example, bytes 0x0A and 0xFF give
    /// "10255". SaveUUID, CheckUUID, LoadUUID, LoadUSERKEY, ShowAD and SaveAD all compare against
    /// this exact format, so any change to it makes every stored check value fail.
    /// </summary>
    private static string GetSHA1(string data)
    {
        SHA1 sha1 = SHA1.Create();
        data += Memory.Instance.CryptOcode;
        byte[] bytes = sha1.ComputeHash(Encoding.Default.GetBytes(data));
        StringBuilder ret = new StringBuilder();
        for(int i = 0 ; i < bytes.Length ; i++)
        {
            ret.Append( bytes[i].ToString() );
        }
        return ret.ToString();
    }
    /// <summary>
    /// Builds Easy Save 2 settings for the path SavePath + tag, encrypted with CryptOcode as the
    /// password. Saves, existence checks and deletes for one record must use the same tag to reach
    /// the same file.
    /// </summary>
    public static ES2Settings ES2SaveSetting(string tag){
        ES2Settings ret = new ES2Settings( Memory.Instance.SavePath + tag );
        ret.encrypt = true;
        ret.encryptionPassword = Memory.Instance.CryptOcode;
        return ret;
    }
    /// <summary>
    /// Deletes the three stored credential records and wipes progress held in memory. Only event
    /// slots 1 to 3 are nulled. LoadEventAll rebuilds a nulled slot on its next call, and
    /// LoadUserData falls back to its default string once the user record is null.
    /// </summary>
    public static void ResetSaveData(){
        ES2.Delete(Memory.Instance.SavePath + "uuid", ES2SaveSetting("uuid") );
        ES2.Delete(Memory.Instance.SavePath + "userid", ES2SaveSetting("userid") );
        ES2.Delete(Memory.Instance.SavePath + "userpass", ES2SaveSetting("userpass") );
        
        Memory.Instance.LoadUserData = null;

        Memory.Instance.LoadBookDataNormal.list.Clear();
        Memory.Instance.LoadBookDataRare.list.Clear();
        Memory.Instance.LoadIllustData = null;

        Memory.Instance.LoadEventData[1] = null;
        Memory.Instance.LoadEventData[2] = null;
        Memory.Instance.LoadEventData[3] = null;
        Memory.Instance.LoadShopItem.list.Clear();
        Memory.Instance.LoadTutoData.list.Clear();
    }
    /// <summary>
    /// Reads the "text" column of the row with this id in the "text" table. The two-character
    /// marker "/n", not the escape \n, is turned into the platform newline.
    /// </summary>
    public static string TextLoad(int id)
    {
        return OwlDataAssetManager.Instance.GetDataById("text", "text", id.ToString()).Replace("/n", System.Environment.NewLine);
    }
    /// <summary>
    /// Applies the same "/n" to newline conversion as TextLoad to any string.
    /// </summary>
    public static string TextConvert(string sss)
    {
        return sss.Replace("/n", System.Environment.NewLine);
    }
    //--맨드라고라 데이터 불러오기
    public static Dictionary<string, string>LoadMandrakeData(string mandrakeName)
    {
        // Looks up the row through the mdataKey id for this name and adds a "rare_prob" label
        // chosen from rare_chance bands: 1–4 gives text 269, 5–14 gives 270, 15–29 gives 271,
        // 30–49 gives 272, 50–99 gives 273, and 100 or more gives 274. For example, rare_chance 20
        // gives TextLoad(271). Zero or a negative value leaves the label empty. Dictionary.Add
        // throws if the row already holds a "rare_prob" key.
        Dictionary<string, string> ret = OwlDataAssetManager.Instance.GetDataRow("mandrakeList", Memory.Instance.mdataKey[mandrakeName].ToString());
        string area = string.Empty;
        int prob = ret["rare_chance"].ToInt();
        if(prob > 0 && prob <= 4)
        {
            area = msystem.TextLoad(269);
        }
        else if(prob > 4 && prob <= 14)
        {
            area = msystem.TextLoad(270);
        }
        else if (prob > 14 && prob <= 29)
        {
            area = msystem.TextLoad(271);
        }
        else if (prob > 29 && prob <= 49)
        {
            area = msystem.TextLoad(272);
        }
        else if (prob > 49 && prob <= 99)
        {
            area = msystem.TextLoad(273);
        }
        else if (prob > 99)
        {
            area = msystem.TextLoad(274);
        }
        ret.Add("rare_prob", area);
        return ret;
    }
    //CSV 파일에 있는 Mandrake ID 불러오기
    public static Dictionary<string, int> GetMandRakeId() {
        // Maps both the normal and the rare sprite name of each row to that row's id. This relies
        // on the three column lists being aligned by row index. Dictionary.Add throws on a
        // repeated sprite name, including a name that appears in both columns.
        Dictionary<string, int> result = new Dictionary<string, int>();
        List<string> listN = OwlDataAssetManager.Instance.GetStringDataAll("mandrakeList", "sprite_normal");
        List<string> listR = OwlDataAssetManager.Instance.GetStringDataAll("mandrakeList", "sprite_rare");
        List<int> listI = OwlDataAssetManager.Instance.GetIntDataAll("mandrakeList", "id");
        for(int i=0; i<listN.Count; i++) {
            result.Add(listN[i], listI[i]);
        }
        for(int i=0; i<listR.Count; i++) {
            result.Add(listR[i], listI[i]);
        }
        return result;
    }
    
    /// <summary>
    /// Uses the same sprite-name keying as GetMandRakeId but stores the category column, with the
    /// same alignment and duplicate rules.
    /// </summary>
    public static Dictionary<string, int> GetMandRakeCate() {
        Dictionary<string, int> result = new Dictionary<string, int>();
        List<string> listN = OwlDataAssetManager.Instance.GetStringDataAll("mandrakeList", "sprite_normal");
        List<string> listR = OwlDataAssetManager.Instance.GetStringDataAll("mandrakeList", "sprite_rare");
        List<int> listI = OwlDataAssetManager.Instance.GetIntDataAll("mandrakeList", "category");

        for(int i=0; i<listN.Count; i++) {
            result.Add(listN[i], listI[i]);
        }
        for(int i=0; i<listR.Count; i++) {
            result.Add(listR[i], listI[i]);
        }
        return result;
    }

    //씨앗파일에서 맨드라고라 확률 획득
    public static int[] SeedGetMandrake(int seedid) {
        // Returns [normal mandrake id, rare mandrake id, grow seconds, price type, price]. A
        // get_count of "1" takes get_mid_1 and get_mid_rare_1 directly. A count of "2" or "3" lets
        // SeedMandrakeProb pick one slot, and the rare id comes from that slot's column. Any other
        // count leaves both ids at 0. Convert.ToInt32 throws if get_count is not numeric.
        int[] ret = new int[5];
        Dictionary<string, string> resultRow = OwlDataAssetManager.Instance.GetDataRow("seeditemList", seedid.ToString());
        ret[3] = resultRow["pricetype"].ToInt();
        ret[4] = resultRow["price"].ToInt();
        int[] tempMId = new int[Convert.ToInt32(resultRow["get_count"])];
        bool calcProb = false;
        if(resultRow["get_count"] == "1")
        {
            ret[0] = Convert.ToInt32(resultRow["get_mid_1"]);
            ret[1] = Convert.ToInt32(resultRow["get_mid_rare_1"]);
        }
        else if(resultRow["get_count"] == "2")
        {
            tempMId[0] = Convert.ToInt32(resultRow["get_mid_1"]);
            tempMId[1] = Convert.ToInt32(resultRow["get_mid_2"]);
            calcProb = true;
        }
        else if(resultRow["get_count"] == "3")
        {
            tempMId[0] = Convert.ToInt32(resultRow["get_mid_1"]);
            tempMId[1] = Convert.ToInt32(resultRow["get_mid_2"]);
            tempMId[2] = Convert.ToInt32(resultRow["get_mid_3"]);
            calcProb = true;
        }
        if(calcProb)
        {
            // The second element is the one-based slot that won the roll. For example, if slot 2
            // wins, ret[0] is get_mid_2 and ret[1] is read from "get_mid_rare_2".
            int[] setRareMid = msystem.SeedMandrakeProb(tempMId);
            ret[0] = setRareMid[0];
            ret[1] = Convert.ToInt32( resultRow[ "get_mid_rare_" + setRareMid[1] ] );
        }
        // get_time is in minutes, so a value of 3 becomes 180 seconds.
        ret[2] = Convert.ToInt32(resultRow["get_time"]) * 60;
        return ret;
    }
    //씨앗 맨드라고라 확률 변경
    public static int[] SeedMandrakeProb(int[] mid)
    {
        // Makes a weighted pick among the given mandrake ids. Each id's weight is mandprob indexed
        // by that row's "no" column, and running totals go into probPercent. For example, weights
        // 50 and 30 give probPercent {50, 80, 0}; a roll of 60 falls in the second band, so the
        // method returns {mid[1], 2}, a one-based slot.
        int i = 0;
        int prob = 0;
        Dictionary<int, int> arrayProb = new Dictionary<int, int>();
        int[] probPercent = new int[3];
        for(i = 0; i < mid.GetLength(0); i++)
        {
            int key = 0;
            // An id of 0 skips the table lookup, so it is weighted by mandprob[0].
            if(mid[i] > 0)
            {
                key = Convert.ToInt32(OwlDataAssetManager.Instance.GetDataById("mandrakeList", "no", mid[i].ToString()));
            }
            prob += Memory.Instance.mandprob[key];
            arrayProb.Add(i, mid[i]);
            probPercent[i] = prob;
        }
        // The exclusive upper bound makes the roll run from 1 to prob inclusive, which matches the
        // band tests that follow.
        int res = UnityEngine.Random.Range(1, prob + 1);
        if(0 < res && probPercent[0] >= res)
        {
            i = 0;
        }
        else if(probPercent[0] < res && probPercent[1] >= res)
        {
            i = 1;
        }
        else if(probPercent[1] < res && probPercent[2] >= res)
        {
            i = 2;
        }
        return new int[] {arrayProb[i], i + 1};
    }
    //씨앗으로 재배된 맨드라고라 획득
    public static int[] SetRandomMandrakeSeed(int mandrakeID, int getType)
    {
        // Returns {mandrakeID, rare flag}. For getType 0, the rare flag is set only when the
        // mandrake is mastered and a roll from 1 to 100 is at or below rare_chance, so rare_chance
        // 25 gives a 25% chance. Type 1 forces 0, type 2 forces 1 and type 3 stores 2. Any other
        // getType leaves the flag at 0.
        int[] ret = new int[2];
        Dictionary<string, string> resultRow = OwlDataAssetManager.Instance.GetDataRow("mandrakeList", mandrakeID.ToString());
        ret[0] = mandrakeID;
        switch(getType)
        {
            case 0://도감 마스터 시 확률로 레어 획득
                if(msystem.LoadMasterCheck(mandrakeID) && UnityEngine.Random.Range(1, 101) <= Convert.ToInt32(resultRow["rare_chance"]))
                {
                    ret[1] = 1;
                }
                break;
            case 1://레어 맨드라고라 없음
                ret[1] = 0;
                break;
            case 2://레어 맨드라고라 무조건으로 얻음
                ret[1] = 1;
                break;
            case 3://레어런 전용
                ret[1] = 2;
                break;
        }
        return ret;
    }
    //포트에 의해 재배된 맨드라고라 획득
    public static int[] SetRandomMandrake(int potAttr, int potLevel)
    {
        // Returns [mandrake id, grow seconds, rare flag, secret flag]. The secret branch fires on
        // a 1-in-n roll, where n is secretProb_v2 for this pot attribute, so n = 4 gives 25%. The
        // second test keeps an n of 0 from ever reaching this branch.
        int[] ret = new int[4];
        if(UnityEngine.Random.Range(0, Memory.Instance.secretProb_v2[potAttr - 1]) == 0 && Memory.Instance.secretProb_v2[potAttr - 1] != 0) {
            // The first secret for an attribute uses the key smandrake{attr}_{attr}_0; attribute 2
            // gives "smandrake2_2_0".
            ret[0] = Memory.Instance.mdataKey[string.Format("smandrake{0}_{1}_0", potAttr, potAttr)];
            // Once that first secret is in the normal book and the pot level is 4 or higher, the
            // pick is instead uniform over every secret row whose attribute matches this pot. The
            // rows are read as keyed 0 to Count−1.
            if(LoadBookData(0, ret[0]) > 0 && potLevel >= 4) {
                List<string> temp = new List<string>();
                Dictionary<int, Dictionary<string, string>> secretSheet = OwlDataAssetManager.Instance.FindData("mandrakeList", "secret", "1");
                for(int i = 0; i < secretSheet.Count; i++) {
                    if(secretSheet[i]["attribute"] == potAttr.ToString()) {
                        temp.Add(secretSheet[i]["id"]);
                    }
                }
                ret[0] = temp[UnityEngine.Random.Range(0, temp.Count)].ToInt();
            }
            ret[3] = 1;
            
        }
        else {
            // On the normal path, index 0 maps to the shared "mandrake0_0_0" key. Any other index
            // maps to mandrake{attr}_{index}_0, so attribute 3 and index 5 give "mandrake3_5_0".
            // Indexes above 9 also set the secret flag.
            int mID = GetMandrakeProb(potLevel);
            if(mID == 0) ret[0] = Memory.Instance.mdataKey[string.Format("mandrake0_0_0")];
            else ret[0] = Memory.Instance.mdataKey[string.Format("mandrake{0}_{1}_0", potAttr, mID)];
            if(mID > 9) ret[3] = 1;
        }
        
        Dictionary<string, string> resultRow = OwlDataAssetManager.Instance.GetDataRow("mandrakeList", ret[0].ToString());
        // The rare roll is separate from the secret roll and applies to either result. It needs
        // the normal book count to have reached master_count, then a roll from 1 to 100 at or
        // below rare_chance.
        if(LoadBookData(0, ret[0]) >= LoadBookMax(ret[0]) && UnityEngine.Random.Range(1, 101) <= Convert.ToInt32(resultRow["rare_chance"]))
        {
            ret[2] = 1;
        }
        // Mandrake id 1 grows for a random number of seconds from 10 to time×60. Every other id
        // grows for whole minutes; a time of 5 gives one of 60, 120, 180, 240 or 300 seconds.
        if(ret[0] == 1)
        {
            ret[1] = UnityEngine.Random.Range(10, resultRow["time"].ToInt() * 60 + 1);
        }
        else
        {
            ret[1] = UnityEngine.Random.Range(1, resultRow["time"].ToInt() + 1) * 60;
        }
        return ret;
    }
    /// <summary>
    /// Only a rare value of exactly 1 selects coin_rare; every other value pays the normal coin
    /// column.
    /// </summary>
    public static int GetMandrakeCoin(int mid, int rare)
    {
        Dictionary<string, string> resultRow = OwlDataAssetManager.Instance.GetDataRow("mandrakeList", mid.ToString());
        if(rare == 1)
        {
            return Convert.ToInt32(resultRow["coin_rare"]);
        }
        else
        {
            return Convert.ToInt32(resultRow["coin"]);
        }
    }
    //해당 맨드라고라 최대 교배 횟수 리턴
    public static int LoadBookMax(int mid)
    {
        // master_count is the normal-book count at which a mandrake counts as mastered.
        // LoadMasterCheck and SetRandomMandrake compare against it.
        Dictionary<string, string> resultRow = OwlDataAssetManager.Instance.GetDataRow("mandrakeList", mid.ToString());
        return Convert.ToInt32(resultRow["master_count"]);
    }
    //해당 맨드라고라 도달 상태 확인 도달 True, 아니면 False
    public static bool LoadMasterCheck(int mid)
    {
        // Only the normal book (type 0) is checked, so rare harvests never count toward mastery.
        if(msystem.LoadBookData(0, mid) >= msystem.LoadBookMax(mid))
        {
            return true;
        }
        return false;
    }
    //맨드라고라 확률 획득 -- 포트 레벨에 따라 확률이 변동될 수 있음
    public static int GetMandrakeProb(int potLevel)
    {
        // Sums mandprob from index 0 through pLv_mRange[potLevel] inclusive, rolls from 0 to
        // sum−1, and uses the roll as an index into mandprobindex, which therefore needs at least
        // that many entries. For example, weights 60, 30 and 10 with a range of 1 give a sum of
        // 90, so rolls from 0 to 89 read mandprobindex[0..89]. A larger range for higher pot
        // levels adds more entries to the pool.
        int i;
        int prob = 0;
        for(i = 0; i <= Memory.Instance.pLv_mRange[potLevel]; i++) 
        {
            prob += Memory.Instance.mandprob[i];
        }
        int findProb = UnityEngine.Random.Range(0, prob);
        return Memory.Instance.mandprobindex[findProb];
    }
    //꽃 정보 저장
    public static void SaveFlowerTime(string potkey, string flowerId, string dtime, int mandrake, int rare, int FlowerType, string totalTime)
    {
        // Stores potkey_start_end_mandrake_rare_type_total, with start set to DateTime.Now
        // formatted in the current culture. No field may contain '_', because LoadFlowerTime reads
        // every field by its split position.
        Memory.Instance.LoadFlowerData[flowerId.ToInt()] = string.Format("{0}_{1}_{2}_{3}_{4}_{5}_{6}", potkey, System.DateTime.Now, dtime, mandrake, rare, FlowerType, totalTime);
    }
    //꽃 시간 교체 저장
    public static void ChangeFlowerTime(string potkey, string flowerId, string start_time, int endtime_scalar, int mandrake, int rare, int FlowerType, string totalTime)
    {
        // The end time is start_time parsed with DateTime.Parse plus endtime_scalar seconds.
        // start_time must therefore be in a format the current culture can parse, such as one
        // written earlier by these methods.
        Memory.Instance.LoadFlowerData[flowerId.ToInt()] = string.Format("{0}_{1}_{2}_{3}_{4}_{5}_{6}", potkey, start_time, DateTime.Parse(start_time).AddSeconds((double)endtime_scalar), mandrake, rare, FlowerType, totalTime);
    }
    //꽃 시간 단축 저장
    public static void ReduceFlowerTime(string flowerId, int reduceTime)
    {
        // Reads the record through LoadFlowerTime, so a stored mandrake of "0" is written back as
        // "1". Only the end time changes: it moves earlier by reduceTime seconds, so 300 brings
        // the harvest 5 minutes closer.
        string[] flower = LoadFlowerTime(flowerId);
        Memory.Instance.LoadFlowerData[flowerId.ToInt()] = string.Format("{0}_{1}_{2}_{3}_{4}_{5}_{6}", flower[0], flower[1], DateTime.Parse(flower[2]).AddSeconds((double)(reduceTime * -1)), flower[3], flower[4], flower[5], flower[6]);
    }
    //꽃 정보 불러오기
    public static string[] LoadFlowerTime(string flowerId)
    {
        // Fields by index are 0 potkey, 1 start, 2 end, 3 mandrake, 4 rare, 5 flower type and 6
        // total time. A mandrake field of "0" is returned as "1".
        string[] arrayDatas = Memory.Instance.LoadFlowerData[flowerId.ToInt()].Split(new char[] { '_' });
        if(arrayDatas[3] == "0")
        {
            arrayDatas[3] = "1";
        }
        return arrayDatas;
    }
    public static int[] LoadMidInFlower(int flowerId)
    {
        // Returns the numeric fields in the order [mandrake, rare, flower type, total time,
        // potkey]. Convert.ToInt32 throws if total time or potkey is not an integer string.
        string[] arrayDatas = LoadFlowerTime(flowerId.ToString());
        int[] ret = new int[5];
        ret[0] = Convert.ToInt32(arrayDatas[3]);//MID
        ret[1] = Convert.ToInt32(arrayDatas[4]);//Rare
        ret[2] = Convert.ToInt32(arrayDatas[5]);//FlowerType
        ret[3] = Convert.ToInt32(arrayDatas[6]);//TotalTime
        ret[4] = Convert.ToInt32(arrayDatas[0]);//PotKey
        return ret;
    }
    //서버로 가져온 쿨타임 정보 저장
    public static void SaveCoolTimeFromServer(int coolid, string resttime_scalar, string endtime_scalar, string itemid)
    {
        // The server sends the remaining and total seconds. Elapsed time is total − remaining,
        // start is now minus elapsed, and end is start plus total, which equals now plus
        // remaining. For example, total 600 and remaining 200 give a start 400 s ago and an end
        // 200 s from now.
        int getrest = Convert.ToInt32(endtime_scalar) - Convert.ToInt32(resttime_scalar);//지난 타임 차이
        DateTime datecalc = DateTime.Now.AddSeconds((double)(getrest * -1));//기본 시간
        DateTime endtime = datecalc.AddSeconds((double)Convert.ToInt32(endtime_scalar));//종료 시간
        Memory.Instance.LoadCoolTime[coolid] = string.Format("COOL#TIME_{0}_{1}_{2}", datecalc.ToString(), endtime.ToString(), itemid);
    }
    //쿨타임 재초기화
    public static void ResetCoolTime(int coolid, int install_item_id)
    {
        // regen_time is in minutes and is multiplied by 60 to get seconds. The item id is copied
        // from field 3 of the current record, so the slot must already hold one; LoadCoolTime
        // returns null for an empty slot.
        float time = Convert.ToSingle(OwlDataAssetManager.Instance.GetDataById("install_item_v2", "regen_time", install_item_id.ToString())) * 60;
        Memory.Instance.LoadCoolTime[coolid] = string.Format("COOL#TIME_{0}_{1}_{2}", DateTime.Now.ToString(), DateTime.Now.AddSeconds((double)time).ToString(), LoadCoolTime(coolid)[3]);
    }
    //쿨타임 데이터 저장
    public static void SetCoolTime(int coolid, string item_id)
    {
        // Start and end are both set to now, so a freshly set cooldown has already run out.
        Memory.Instance.LoadCoolTime[coolid] = string.Format("COOL#TIME_{0}_{1}_{2}", DateTime.Now.ToString(), DateTime.Now.ToString(), item_id);
    }
    //쿨타임 데이터 초기설정
    public static void InitCoolTime(int coolid, string item_id)
    {
        // Writes a record only into an empty slot and keeps any existing timer.
        if(string.IsNullOrEmpty(Memory.Instance.LoadCoolTime[coolid]))
        {
            SetCoolTime(coolid, item_id);
        }
    }
    //쿨타임 데이터 불러옴
    public static string[] LoadCoolTime(int coolid)
    {
        // Returns [tag, start, end, item id], or null when the slot is empty. Slot 1 alone has an
        // empty or "0" item id normalized to "1".
        if(string.IsNullOrEmpty(Memory.Instance.LoadCoolTime[coolid]))
        {
            return null;
        }
        string[] retval = Memory.Instance.LoadCoolTime[coolid].Split(new char[] { '_' });
        if (coolid == 1)//진단안경의 경우
        {
            if (string.IsNullOrEmpty(retval[3]) || retval[3] == "0")
            {
                retval[3] = "1";
            }
        }
        return retval;
    }
    //----------------------------------
    //주어진 문자열에서 숫자와 영문만 허용
    public static bool IsEnableString(string arg_String, string arg_AllowedCharacters)
    {
        // Returns false at the first Hangul character or at any character that is not an ASCII
        // letter, a digit or in the allowed list. An empty string returns true. Hangul is tested
        // first, so listing a Hangul character as allowed has no effect.
        for(int i = 0; i < arg_String.Length; ++i)
        {
            if (IsKorean(arg_String[i]))
            {
                return false;
            }
            else if (IsEnglish(arg_String[i]))
            {
                continue;
            }
            else if (IsNumeric(arg_String[i]))
            {
                continue;
            }
            else if (IsAllowedCharacter(arg_String[i], arg_AllowedCharacters))
            {
                continue;
            }
            else
            {
                return false;
            }
        }
        return true;
    }
    //한글체크
    private static bool IsKorean(char ch)
    {
        // Covers precomposed syllables 가–힣 and compatibility consonants ㄱ–ㅎ only. Compatibility
        // vowels such as ㅏ are outside both ranges and fall through to the later checks.
        if ((('가' <= ch) && (ch <= '힣')) || (('ㄱ' <= ch) && (ch <= 'ㅎ')))
        {
            return true;
        }
        return false;
    }
    //영어체크
    private static bool IsEnglish(char ch)
    {
        // Only ASCII letters match; full-width Latin letters fall through to the allowed-list
        // check.
        if ((('a' <= ch) && (ch <= 'z')) || (('A' <= ch) && (ch <= 'Z')))
        {
            return true;
        }
        return false;
    }
    //숫자체크
    private static bool IsNumeric(char ch)
    {
        if (('0' <= ch) && (ch <= '9'))
        {
            return true;
        }
        return false;
    }
    //허용문자 체크
    private static bool IsAllowedCharacter(char ch, string allowedCharacters)
    {
        return allowedCharacters.Contains(ch.ToString());
    }
    //------------------------------------
    //유저데이터 불러오기
    public static int[] LoadUserData()
    {
        // An empty record is replaced by the default string and written back to Memory. Element 0
        // of the result stays 0 because the tag is skipped, so result indexes match field
        // positions 1 to 8.
        if(string.IsNullOrEmpty(Memory.Instance.LoadUserData))
        {
            Memory.Instance.LoadUserData = "USER#DATA_50_20_1_1_0_0_0_0";
        }
        string[] sArr = Memory.Instance.LoadUserData.Split(new char[]{'_'});
        int[] RetValue = new int[sArr.GetLength(0)];
        for(int i=1; i<sArr.GetLength(0); i++)
        {
            RetValue[i] = Convert.ToInt32(sArr[i]);
        }
        return RetValue;
    }
    //유저데이터 저장
    public static void SaveUserData(int[] getData)
    {
        // Needs an array of at least 9 elements and ignores element 0, which matches the arrays
        // LoadUserData returns.
        Memory.Instance.LoadUserData = string.Format("USER#DATA_{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}", getData[1],
                                                                                                    getData[2], 
                                                                                                    getData[3],
                                                                                                    getData[4],
                                                                                                    getData[5],
                                                                                                    getData[6],
                                                                                                    getData[7],
                                                                                                    getData[8]);
    }
    
    
    public static bool CheckFirstInstall()
    {
        // Only the presence of the "firstInstall" record matters; SaveFirstInstall writes it and
        // DelFirstInstall removes it.
        return ES2.Exists(Memory.Instance.SavePath + "firstInstall", ES2SaveSetting("firstInstall") );
    }
    public static void SaveFirstInstall()
    {
        ES2.Save("AgreedDownload", Memory.Instance.SavePath + "firstInstall", ES2SaveSetting("firstInstall") );
    }
    public static void DelFirstInstall()
    {
        ES2.Delete(Memory.Instance.SavePath + "firstInstall", ES2SaveSetting("firstInstall") );
    }
    
    //UUID 체크
    public static bool CheckUUID()
    {
        // Returns true only when UUID and USERKEY are both present and CRYPTKEY equals
        // GetSHA1(UUID + USERKEY). Editing any of the three stored values makes the check fail.
        if(!string.IsNullOrEmpty(Load.LoadString("UUID")) && !string.IsNullOrEmpty(Load.LoadString("USERKEY"))) 
        {
            string hashData = Load.LoadString("UUID") + Load.LoadString("USERKEY");
            if(Load.LoadString("CRYPTKEY") == msystem.GetSHA1(hashData))
            {
                return true;
            }
        }
        return false;
    }
    public static string LoadUUID()
    {
        // Runs the same check as CheckUUID with CRYPTKEY also required to be non-empty. Returns
        // the UUID on a match and null otherwise.
        if(!string.IsNullOrEmpty(Load.LoadString("UUID")) && !string.IsNullOrEmpty(Load.LoadString("USERKEY")) && !string.IsNullOrEmpty(Load.LoadString("CRYPTKEY"))) 
        {
            string hashData = Load.LoadString("UUID") + Load.LoadString("USERKEY");
            if(msystem.GetSHA1(hashData) == Load.LoadString("CRYPTKEY"))
            {
                return Load.LoadString("UUID");
            }
        }
        return null;
    }
    public static string LoadUSERKEY()
    {
        // Runs the same check as LoadUUID but returns USERKEY.
        if(!string.IsNullOrEmpty(Load.LoadString("UUID")) && !string.IsNullOrEmpty(Load.LoadString("USERKEY")) && !string.IsNullOrEmpty(Load.LoadString("CRYPTKEY"))) 
        {
            string hashData = Load.LoadString("UUID") + Load.LoadString("USERKEY");
            if(msystem.GetSHA1(hashData) == Load.LoadString("CRYPTKEY"))
            {
                return Load.LoadString("USERKEY");
            }
        }
        return null;
    }
    //UUID 저장
    public static void SaveUUID( string uuid, string userkey )
    {
        // Writes all three values together so the CRYPTKEY check in CheckUUID, LoadUUID and
        // LoadUSERKEY passes for this pair.
        Save.SaveString("UUID", uuid);
        Save.SaveString("USERKEY", userkey);
        Save.SaveString("CRYPTKEY", msystem.GetSHA1(uuid + userkey));
    }
    //--------
    //상점아이템 리스트 체크 ( 해당 상점 아이템을 소유하고 있는 상태인지 체크 )
    public static bool CheckShopItem(int shopItemId)
    {
        if(Memory.Instance.LoadShopItem.Get(shopItemId) > 0)
        {
            return true;
        }
        return false;
    }
    //상점아이템 리스트 개수 체크
    public static int GetShopItemCount(int shopItemId)
    {
        return Memory.Instance.LoadShopItem.Get(shopItemId);
    }
    //구입한거나 획득한 상점아이템 리스트에 추가
    public static void SetShopItem(int shopItemID, bool buy, int count = 1)
    {
        // A purchase adds count to the stored amount. Otherwise count is subtracted only when at
        // least one is held; nothing changes when the amount is 0.
        if(buy)
        {
            Memory.Instance.LoadShopItem.Set(shopItemID, Memory.Instance.LoadShopItem.Get(shopItemID) + count);
        }
        else
        {
            if(Memory.Instance.LoadShopItem.Get(shopItemID) > 0)
            {
                Memory.Instance.LoadShopItem.Set(shopItemID, Memory.Instance.LoadShopItem.Get(shopItemID) - count);
            }
        }
    }
    //상점아이템 리스트에 값 덮어쓰기 - GET
    public static void SetInventory(int shopItemID, int count)
    {
        // Overwrites the stored count with the given value regardless of what is held.
        Memory.Instance.LoadShopItem.Set(shopItemID, count);
    }
    //상점 아이템 키 획득
    public static string LoadShopItemKey(int shopItemId)
    {
        return Memory.Instance.LoadShopItem.GetTableKey(shopItemId).ToString();
    }
    //포트 레벨업
    public static void PotLevelUp(int potid, int potlv)
    {
        // Loads, modifies and saves the user record. A pot's level is stored at index potid + 2,
        // so potid 1 writes field 3.
        int[] userData = msystem.LoadUserData();
        userData[potid + 2] = potlv;
        msystem.SaveUserData(userData);
    }
    //도감=====
    //데이터 입력 교배 횟수는 버프나 연구실 구입에 따라 값 변경 가능하므로 한번만 기입, 이미지 슬롯 개수는 상점아이템 리스트와 싱글톤에서 계산하여 입력해줌
    public static void SaveBookData(int type, int id)
    {
        // Adds one per call. Type 0 is the normal book and any other value is the rare book.
        if(type == 0)
        {
            Memory.Instance.LoadBookDataNormal.Inc(id, 1);
        }
        else
        {
            Memory.Instance.LoadBookDataRare.Inc(id, 1);
        }
    }
    //도감 데이터 농장/레어농장 교배횟수 획득
    public static int LoadBookData(int type, int id)
    {
        if(type == 0)
        {
            return Memory.Instance.LoadBookDataNormal.Get(id);
        }
        else
        {
            return Memory.Instance.LoadBookDataRare.Get(id);
        }
    }
    public static string LoadBookTableKey(int type, int id)
    {
        if(type == 0)
        {
            return Memory.Instance.LoadBookDataNormal.GetTableKey(id).ToString();
        }
        else
        {
            return Memory.Instance.LoadBookDataRare.GetTableKey(id).ToString();
        }
    }
    //이벤트 생성
    public static string CreateEvent(int etype)
    {
        string temp = string.Empty;
        // Builds "EVENTDATA" followed by 149 "_0" fields. Split on '_', that gives 150 entries:
        // index 0 is the tag and indexes 1 to 149 are flags. Any existing record in the slot is
        // overwritten.
        for(int i = 1; i < 150; i++) // event now Have 0~149
        {
            temp += "_0";
        }
        Memory.Instance.LoadEventData[etype] = string.Format("EVENTDATA{0}", temp);
        return Memory.Instance.LoadEventData[etype];
    }
    //이벤트 목록 획득
    public static string[] LoadEventAll(int etype)
    {
        char[] sel = new char[]{'_'};
        string[] events;
        // Creates the slot only when it is null or empty, so existing progress is kept.
        if(Memory.Instance.LoadEventData[etype] == string.Empty || Memory.Instance.LoadEventData[etype] == null)
        {
            events = msystem.CreateEvent(etype).Split(sel);
        }
        else
        {
            events = Memory.Instance.LoadEventData[etype].Split(sel);
        }
        return events;
    }
    //이벤트 체크
    public static bool CheckEvent(int etype, int eid)
    {
        // Event id 0 counts as always set. Other ids read the slot directly without creating it,
        // unlike LoadEventAll.
        if(eid == 0)
        {
            return true;
        }
        char[] sel = new char[]{'_'};
        string[] events = Memory.Instance.LoadEventData[etype].Split(sel);
        
        if(events[eid] != "0")
        {
            return true;
        }
        return false;
    }
    public static int CheckStoryCount(int etype) {
        int result = 0;
        char[] sel = new char[] {'_'};
        string[] events = Memory.Instance.LoadEventData[etype].Split(sel);
        // Counts only flags equal to "1" from index 1 on, while CheckEvent treats any value other
        // than "0" as set.
        for(int i=1; i<events.GetLength(0); i++) {
            if(events[i] == "1") {
                result++;
            }
        }
        return result;
    }
    
    //이벤트 저장 임시
    public static string SaveEventTemp(int etype, int eid)
    {
        // Returns the updated string without storing it. Only fields 1 to 149 are emitted, so an
        // eid of 0 leaves the output unchanged.
        char[] sel = new char[]{'_'};
        string[] events = Memory.Instance.LoadEventData[etype].Split(sel);
        
        events[eid] = "1";
        
        string temp = string.Empty;
        
        for(int i = 1; i < 150; i++)
        {
            temp = temp + "_" + events[i];
        }
        return string.Format("EVENTDATA{0}", temp);
    }
    //이벤트 저장
    public static void SaveEvent(int etype, int eid)
    {
        // Applies the same rebuild as SaveEventTemp and stores the result back into the slot.
        char[] sel = new char[]{'_'};
        string[] events = Memory.Instance.LoadEventData[etype].Split(sel);
        
        events[eid] = "1";
        
        string temp = string.Empty;
        
        for(int i = 1; i < 150; i++)
        {
            temp = temp + "_" + events[i];
        }
        Memory.Instance.LoadEventData[etype] = string.Format("EVENTDATA{0}", temp);
    }
    //이벤트 불러오기
    public static Dictionary<string, string> LoadEventData(int eventno, int eventid)
    {
        // Any event number other than 1, 2 or 3 falls back to the "event3" table.
        switch(eventno)
        {
            case 1:
                return OwlDataAssetManager.Instance.GetDataRow("event1", eventid.ToString());
            case 2:
                return OwlDataAssetManager.Instance.GetDataRow("event2", eventid.ToString());
            case 3:
                return OwlDataAssetManager.Instance.GetDataRow("event3", eventid.ToString());
        }
        return OwlDataAssetManager.Instance.GetDataRow("event3", eventid.ToString());
    }
    //도감 일러스트
    public static string CheckIllustData(int IllustID)
    {
        // Returns the raw field at IllustID, where index 0 is the record tag.
        string[] sArr = Memory.Instance.LoadIllustData.Split(new char[]{'_'});
        return sArr[IllustID];
    }
    public static bool LoadIllustDataByID(int IllustID)
    {
        string type = OwlDataAssetManager.Instance.GetDataById("illustInfo", "type", IllustID.ToString());
        return msystem.CheckIllustPeace(type, IllustID);
    }
    public static bool CheckIllustPeace(string type, int IllustID)
    {
        // An illustration counts as complete when every row whose illust_peace equals the id is
        // set: event1 rows checked in slot 1 for type "1", event3 rows checked in slot 3 for every
        // other type. With no matching rows, the counts compare 0 to 0 and the result is true.
        Dictionary<int, Dictionary<string, string>> illustRes = new Dictionary<int, Dictionary<string, string>>();
        int illustChk = 0;
        if(type == "1") // event1과 event3 유형이 조금 다름,,,,
        {
            illustRes = OwlDataAssetManager.Instance.FindData("event1", "illust_peace", IllustID.ToString());
            for (int i = 0; i < illustRes.Count; i++)
            {
                if(msystem.CheckEvent(1, illustRes[i]["id"].ToInt()))
                {
                    illustChk++;
                }
            }
        }
        else
        {
            illustRes = OwlDataAssetManager.Instance.FindData("event3", "illust_peace", IllustID.ToString());
            for (int i = 0; i < illustRes.Count; i++)
            {
                if(msystem.CheckEvent(3, illustRes[i]["id"].ToInt()))
                {
                    illustChk++;
                }
            }
        }
        if(illustChk == illustRes.Count)
        {
            return true;
        }
        return false;
    }
    //보유 중인 일러스트 획득
    public static List<int> LoadIllustHaveList()
    {
        List<int> ret = new List<int>();
        // Checks each row of GetIllustInfo and collects the ids whose illustration is complete.
        for(int i=0; i<Memory.Instance.GetIllustInfo.Count; i++)
        {
            if(msystem.CheckIllustPeace(Memory.Instance.GetIllustInfo[i]["type"], Memory.Instance.GetIllustInfo[i]["id"].ToInt()))
            {
                ret.Add(Memory.Instance.GetIllustInfo[i]["id"].ToInt());
            }
        }
        return ret;
    }
    //스토리 얻은 상태 개수 검사
    public static int GetFullStoryCount()
    {
        // Counts rows marked show "1" across the three event tables, giving the total that
        // GetStoryCount's number of set flags is compared against.
        Dictionary<int, Dictionary<string, string>> event1 = OwlDataAssetManager.Instance.FindData("event1", "show", "1");
        Dictionary<int, Dictionary<string, string>> event2 = OwlDataAssetManager.Instance.FindData("event2", "show", "1");
        Dictionary<int, Dictionary<string, string>> event3 = OwlDataAssetManager.Instance.FindData("event3", "show", "1");
            
        return event1.Count + event2.Count + event3.Count;
    }
    
    //보유 스토리 개수 검사
    public static int GetStoryCount()
    {
        return msystem.CheckStoryCount(1) + msystem.CheckStoryCount(2) + msystem.CheckStoryCount(3);
    }
    //상점 적용이 안되기 때문에 주의 필요함
    public static int GetFullMandrakeCount()
    {
        return OwlDataAssetManager.Instance.GetDBDataCount("iconlist_Mandrake");
    }
    //맨드라고라 보유 개수 검사
    public static int GetAllMandrakeCount()
    {
        // Counts book entries, not distinct mandrakes: one held in both the normal and rare books
        // adds 2.
        int normalCount = 0;
        int rareCount = 0;
        int totalCount = 0;
        for (int i = 0; i < Memory.Instance.GetMandrakeList.Count; i++)
        {
            if(msystem.LoadBookData(0, Convert.ToInt32(Memory.Instance.GetMandrakeList[i]["id"])) > 0)
            {
                normalCount++;
            }
            if(msystem.LoadBookData(1, Convert.ToInt32(Memory.Instance.GetMandrakeList[i]["id"])) > 0)
            {
                rareCount++;
            }
        }
        totalCount = normalCount + rareCount;
        return totalCount;
    }
    
    public static int[] GetTypeMandrakeCount(int type) {
        int[] result = new int[2];
        // Returns [owned, total] over shown rows with secret "0" or "1", using the chosen book.
        Dictionary<int, Dictionary<string, string>> resource = OwlDataAssetManager.Instance.FindData("mandrakeList", "show", "1");
        for(int i=0; i<resource.Count; i++) 
        {
            if(resource[i]["secret"] == "0" || resource[i]["secret"] == "1") 
            {
                result[1]++;
                if(msystem.LoadBookData(type, Convert.ToInt32(resource[i]["id"])) > 0) {
                    result[0]++;
                }
            }
        }
        return result;
    }
    
    public static int GetHaveMandrakeCountNoSeed()
    {
        int normalCount = 0;
        int rareCount = 0;
        int totalCount = 0;
        for (int i = 0; i < Memory.Instance.GetMandrakeList.Count; i++)
        {
            // Includes rows with secret values up to 2, so it can count rows that
            // GetTypeMandrakeCount leaves out.
            if(Memory.Instance.GetMandrakeList[i]["secret"].ToInt() <= 2)
            {
                if(msystem.LoadBookData(0, Convert.ToInt32(Memory.Instance.GetMandrakeList[i]["id"])) > 0)
                {
                    normalCount++;
                }
                if(msystem.LoadBookData(1, Convert.ToInt32(Memory.Instance.GetMandrakeList[i]["id"])) > 0)
                {
                    rareCount++;
                }
            }
        }
        totalCount = normalCount + rareCount;
        return totalCount;
    }
    
    //비밀 맨드라고라 보유 개수 검사
    public static int GetSecretCount(int type)
    {
        //type 0:일반 1:레어
        Dictionary<int, Dictionary<string, string>> resource = OwlDataAssetManager.Instance.FindData("mandrakeList", "secret", "1");
        int secretCount = 0;
        // Counts secret "1" rows that have at least one entry in the chosen book.
        for (int i = 0; i < resource.Count; i++)
        {
            if (msystem.LoadBookData(type, Convert.ToInt32(resource[i]["id"])) > 0)
            {
                secretCount++;
            }
        }
        return secretCount;
    }
    public static int GetSecretDefaultCount(int type) {
        int result = 0;
        // Checks the fixed ids 38 to 41, four in all.
        for(int i=38; i<42; i++) {
            if(msystem.LoadBookData(type, i) > 0) {
                result++;
            }
        }
        return result;
    }
    
    //일반맨드라고라 보유 개수 검사
    public static int GetNohaveMandrake(int type)
    {
        // Picks a random shown mandrake with secret "0" or "1" that the chosen book does not hold
        // yet, and returns 0 when every one is held. Unowned normal rows are weighted by the
        // setting "mandprob_{no}". Unowned secret rows are split into one pool for no 4 or below
        // and one for higher values.
        Dictionary<int, Dictionary<string, string>> resource = OwlDataAssetManager.Instance.FindData("mandrakeList", "show", "1");
        //type 0:일반 1:시크릿
        bool[] haveCheck = new bool[2] {false, false};
        int ret = 0;
        List<Dictionary<string, string>> berryBasketMandrake = new List<Dictionary<string, string>>();
        List<Dictionary<string, string>> secretLow = new List<Dictionary<string, string>>();
        List<Dictionary<string, string>> secretHigh = new List<Dictionary<string, string>>();
        for(int i=0; i<resource.Count; i++)
        {
            if(resource[i]["secret"] == "0" || resource[i]["secret"] == "1") 
            {
                if(msystem.LoadBookData(type, Convert.ToInt32(resource[i]["id"])) <= 0) {
                    //일반 없으면 추가
                    if(resource[i]["secret"] == "0")
                    {
                        haveCheck[0] = true;
                        berryBasketMandrake.Add(resource[i]);
                    }
                    //시크릿 없으면 추가
                    if(resource[i]["secret"] == "1")
                    {
                        haveCheck[1] = true;
                        if(resource[i]["no"].ToInt() <= 4)
                        {
                            secretLow.Add(resource[i]);
                        }
                        else
                        {
                            secretHigh.Add(resource[i]);
                        }
                    }
                }
            }
        }
        int prob = 0;
        List<int> choose = new List<int>();
        for(int i = 0; i < berryBasketMandrake.Count; i++)
        {
            // Each unit of weight adds the row's index once; weights 3 and 1 give choose = {0, 0,
            // 0, 1}, a 75% chance for the first row. The setting row must exist, because
            // FindData(...)[0] is read directly.
            prob = OwlDataAssetManager.Instance.FindData("setting", "name", "mandprob_" + berryBasketMandrake[i]["no"])[0]["value"].ToInt();
            for(int j = 0; j < prob; j++)
            {
                choose.Add(i);
            }
        }
        if(haveCheck[0] && haveCheck[1])
        {
            // A secret is chosen when a roll from 1 to 10000 is at or below secretProb, so a value
            // of 250 gives 2.5%. The pool for no 4 or below is used while it has entries, and each
            // pick within a pool is uniform.
            if(OwlDataAssetManager.Instance.FindData("setting", "name", "secretProb")[0]["value"].ToInt() >= UnityEngine.Random.Range(1, 10001))
            {
                if(secretLow.Count > 0)
                {
                    ret = secretLow[UnityEngine.Random.Range(0, secretLow.Count)]["id"].ToInt();
                }
                else
                {
                    ret = secretHigh[UnityEngine.Random.Range(0, secretHigh.Count)]["id"].ToInt();
                }
            }
            else
            {
                ret = berryBasketMandrake[choose[UnityEngine.Random.Range(0, choose.Count)]]["id"].ToInt();
            }
        }
        else if(haveCheck[0] && !haveCheck[1]) 
        {
            ret = berryBasketMandrake[choose[UnityEngine.Random.Range(0, choose.Count)]]["id"].ToInt();
        }
        else if(!haveCheck[0] && haveCheck[1])
        {
            if(secretLow.Count > 0)
            {
                ret = secretLow[UnityEngine.Random.Range(0, secretLow.Count)]["id"].ToInt();
            }
            else
            {
                ret = secretHigh[UnityEngine.Random.Range(0, secretHigh.Count)]["id"].ToInt();
            }
        }
        return ret;
    }
    
    
    
    //전체 맨드라고라 교배 횟수 검사
    public static int GetAllMandrakeTotalCount()
    {
        // Sums every book count, so repeated harvests of one mandrake all add to the total.
        int normalCount = 0;
        int rareCount = 0;
        int totalCount = 0;
        for (int i = 0; i < Memory.Instance.GetMandrakeList.Count; i++)
        {
            normalCount += msystem.LoadBookData(0, Convert.ToInt32(Memory.Instance.GetMandrakeList[i]["id"]));
            rareCount += msystem.LoadBookData(1, Convert.ToInt32(Memory.Instance.GetMandrakeList[i]["id"]));
        }
        totalCount = normalCount + rareCount;
        return totalCount;
    }
    
    //포트별 맨드라고라 보유 개수 검사
    public static int PotTypeMandrakeCount(int potType, int type)
    {
        Dictionary<int, Dictionary<string, string>> resource = OwlDataAssetManager.Instance.FindData("mandrakeList", "attribute", potType.ToString());
        int count = 0;
        for (int i = 0; i < resource.Count; i++)
        {
            // Counts only non-secret rows of this attribute with no 9 or below that the chosen
            // book holds.
            if(resource[i]["secret"] == "0" && resource[i]["no"].ToInt() <= 9 && msystem.LoadBookData(type, Convert.ToInt32(resource[i]["id"])) > 0)
            {
                count++;
            }
        }
        return count;
    }
    
    //seed별 맨드라고라 보유 개수 검사
    public static int GetSeedMandrakeCount(string seedid)
    {
        // Reads the first month_seed row with this id. Slots mid_1 to mid_3 holding "0" are
        // skipped. The normal and rare books count separately, so the result runs from 0 to 6.
        Dictionary<int, Dictionary<string, string>> resource = OwlDataAssetManager.Instance.FindData("month_seed", "id", seedid);
        int count = 0;
        for(int i = 1; i <= 3; i++)
        {
            if(resource[0]["mid_" + i] != "0")
            {
                if(msystem.LoadBookData(0, resource[0]["mid_" + i].ToInt()) > 0)
                {
                    count++;
                }
                if(msystem.LoadBookData(1, resource[0]["mid_" + i].ToInt()) > 0)
                {
                    count++;
                }
            }
        }
        return count;
    }
    
    //일러스트 보유 개수 검사
    public static int GetFullIllustCount()
    {
        return Memory.Instance.GetIllustInfo.Count;
    }
    public static int GetIllustHaveCount()
    {
        return msystem.LoadIllustHaveList().Count;
    }
    
    //테스트용 일러스트 가져오기
    public static string SaveIllustDataTemp(int illustID)
    {
        // Returns the rebuilt record with field illustID raised by one but does not store it. An
        // empty record gives null. The tag is always rewritten as "IllUST#DATA".
        string ret = "IllUST#DATA";
        string getData = Memory.Instance.LoadIllustData;
        char[] sel = new char[]{'_'};
        if(getData != string.Empty)
        {
            string[] sArr = getData.Split(sel);
            int[] illustValue = new int[sArr.GetLength(0)];
            string temp = string.Empty;
            for(int i=1; i<sArr.GetLength(0); i++)
            {
                if(i == illustID)
                {
                    illustValue[i] = Convert.ToInt32(sArr[i]) + 1;
                }
                else
                {
                    illustValue[i] = Convert.ToInt32(sArr[i]);
                }
                temp = temp + "_" + illustValue[i];
            }
            return string.Format("{0}{1}", ret, temp);
        }
        else
        {
            return null;
        }
    }
    
    //일러스트 데이터 저장
    public static void SaveIllustData(int illustID)
    {
        // Applies the same rebuild as SaveIllustDataTemp and stores it. An empty record is left
        // unchanged, and an illustID outside 1 to n changes only the tag.
        string ret = "IllUST#DATA";
        string getData = Memory.Instance.LoadIllustData;
        char[] sel = new char[]{'_'};
        if(getData != string.Empty)
        {
            string[] sArr = getData.Split(sel);
            int[] illustValue = new int[sArr.GetLength(0)];
            string temp = string.Empty;
            for(int i=1; i<sArr.GetLength(0); i++)
            {
                if(i == illustID)
                {
                    illustValue[i] = Convert.ToInt32(sArr[i]) + 1;
                }
                else
                {
                    illustValue[i] = Convert.ToInt32(sArr[i]);
                }
                temp = temp + "_" + illustValue[i];
            }
            Memory.Instance.LoadIllustData = string.Format("{0}{1}", ret, temp);
        }
    }
    //튜토리얼 데이터 저장
    public static void SaveTutoData(int tid, int count)
    {
        // Convert.ToUInt16 throws OverflowException for a count below 0 or above 65535.
        Memory.Instance.LoadTutoData.Inc(tid, Convert.ToUInt16(count));
    }
    public static void SetTutoData(int tid, int count)
    {
        Memory.Instance.LoadTutoData.Set(tid, Convert.ToUInt16(count));
    }
    //튜토리얼 데이터 획득 완료됐는지 체크
    public static int LoadTutoCount(int tid)
    {
        return Memory.Instance.LoadTutoData.Get(tid);
    }
    public static bool CheckTutoData(int tid)
    {
        if(Memory.Instance.LoadTutoData.Get(tid) > 0)
        {
            return true;
        }
        return false;
    }
    //일지 해금되었는지 체크
    public static bool CheckAchieve(string id)
    {
        // Id "0" is always unlocked. Other ids map through the achieve table's save_id column to a
        // tutorial counter, which must be above 0.
        if(id == "0")
        {
            return true;
        }
        return msystem.CheckTutoData(OwlDataAssetManager.Instance.GetDataById("achieve", "save_id", id).ToInt());
    }
    //일지 진행 상황 체크
    public static int AchieveState(string id)
    {
        // AchieveState reads the counter named by save_id, while GetAchieveCount below reads the
        // one named by count_id.
        return msystem.LoadTutoCount(OwlDataAssetManager.Instance.GetDataById("achieve", "save_id", id).ToInt());
    }
    //일지 데이터 획득
    public static int GetAchieveCount(string id)
    {
        return msystem.LoadTutoCount(OwlDataAssetManager.Instance.GetDataById("achieve", "count_id", id).ToInt());
    }
    //가격 데이터 획득
    public static int[] GetPriceData(string pid)
    {
        // Returns [price type, price value] from the first priceList row with this id.
        Dictionary<int, Dictionary<string, string>> ret = OwlDataAssetManager.Instance.FindData("priceList", "id", pid);
        int[] _ret = new int[2];
        _ret[0] = ret[0]["price_type"].ToInt();
        _ret[1] = ret[0]["price_value"].ToInt();
        return _ret;
    }
    //일지 출력 데이터 텍스트 획득
    public static string GetItemString(int type, int itemkind, string count)
    {
        // Type 1 maps a currency kind to text 201, 202 or 203 with "/c" replaced by count, and an
        // unknown currency returns null. Other types give the watering-can text with "/c" replaced
        // by count, or, for a kind up to 99, text 206 with "/i" replaced by the seed name; the
        // count is not used there. Kinds above 99 return null.
        if(type == 1)// 재화
        {
            switch(itemkind)
            {
                case (int)ItemType.COIN:
                    return TextLoad(201).Replace("/c", count);
                case (int)ItemType.STAR:
                    return TextLoad(202).Replace("/c", count);
                case (int)ItemType.HEART:
                    return TextLoad(203).Replace("/c", count);
                default:
                    return null;
            }
        }
        else//포트 및 소환
        {
            switch (itemkind)
            {
                case (int)ItemType.WATERINGCAN:
                    return TextLoad(204).Replace("/c", count);
                default:
                    if(itemkind <= 99)
                    {
                        return TextLoad(206).Replace("/i", OwlDataAssetManager.Instance.GetDataById("seeditemList", "name", itemkind.ToString()));
                    }
                    else
                    {
                        return null;
                    }
            }
        }
    }
    //씨앗 하트 보너스 획득
    public static int[] BonusHeartSeed(string seedid)
    {
        // Returns [seed bonus, collection bonus]. The collection bonus uses GetAllMandrakeCount:
        // 5–9 gives 1, 10–19 gives 2, 20–39 gives 3, 40–79 gives 4, 80 or more gives 5, and below
        // 5 gives 0. The seed bonus uses GetSeedMandrakeCount: 2–3 gives 1 and 4 or more gives 2.
        // For example, 12 book entries give a collection bonus of 2.
        int[] heartbonus = new int[2];
        int getAllC = msystem.GetAllMandrakeCount();
        if(getAllC >= 5 && getAllC < 10)
        {
            heartbonus[1] = 1;
        }
        else if(getAllC >= 10 && getAllC < 20)
        {
            heartbonus[1] = 2;
        }
        else if(getAllC >= 20 && getAllC < 40)
        {
            heartbonus[1] = 3;
        }
        else if(getAllC >= 40 && getAllC < 80)
        {
            heartbonus[1] = 4;
        }
        else if(getAllC >= 80)
        {
            heartbonus[1] = 5;
        }
        int getSeedC = msystem.GetSeedMandrakeCount(seedid);
        if(getSeedC >= 2 && getSeedC < 4)
        {
            heartbonus[0] = 1;
        }
        else if(getSeedC >= 4)
        {
            heartbonus[0] = 2;
        }
        return heartbonus;
    }
    //AD 쿠키관련 ( 누전저장된 ad 데이터 유무 체크 )
    public static bool ShowAD()
    {
        // Returns false, meaning ads are hidden, only when ADBANNER and ADKEY both exist and ADKEY
        // equals GetSHA1(ADBANNER). A missing or changed value brings ads back.
        if(!string.IsNullOrEmpty(Load.LoadString("ADBANNER")) && !string.IsNullOrEmpty(Load.LoadString("ADKEY")) && Load.LoadString("ADKEY") == msystem.GetSHA1(Load.LoadString("ADBANNER")) ) 
        {
            return false;
        }
        return true;
    }
    //AD 쿠키관련 ( 구입 후 저장 )
    public static void SaveAD()
    {
        // Stores a fixed marker together with its check value, so ShowAD returns false from then
        // on.
        string ad = "F3DYE5ZI6EW00";
        Save.SaveString("ADBANNER", ad);
        Save.SaveString("ADKEY", msystem.GetSHA1(ad));
    }
}
