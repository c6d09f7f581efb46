/*
 * Gives the rest of the game one-call entry points for music and sound effects, all played through
 * the OwlSoundManager singleton. Clips are assigned in the inspector, and other scripts reach this
 * component through GameObject.Find("soundControl"). Effect methods play their clip at the saved
 * Memory.Instance.soundvolum. Music and the house background play at Memory.Instance.musicvolum.
 * The volume and loop setters pass values straight to the manager without storing them here.
 */
using UnityEngine;
using OwlSoundManagerComponent;

public class soundControl : MonoBehaviour {

	public AudioClip houseBG;
	public AudioClip HouseBell;
	/// <summary>
	/// Read only by MainBGM(0), which indexes it with the saved Memory.Instance.MainBGM, so that
	/// saved value must be a valid slot here.
	/// </summary>
	public AudioClip[] mainbgmList = new AudioClip[2];
	/// <summary>
	/// MainBGM indexes this directly with its argument; index 0 is routed to mainbgmList instead,
	/// so slot 0 is not read by this class.
	/// </summary>
	public AudioClip[] bgmList = new AudioClip[4];
	public AudioClip MissionClear;
	public AudioClip PotLevelUP;
	public AudioClip FlowerGlow;
	public AudioClip SpecialFx;
	public AudioClip FlowerCompleteFx;
	public AudioClip BuyItem;
	public AudioClip UseCoin;
	public AudioClip DrumRoll;
	public AudioClip ShowItem;
	public AudioClip GetHeart;
	public AudioClip GetHeartUp;
	/// <summary>
	/// spider_gen, spider_die and coin are indexed by the caller's type argument, and a type
	/// outside the array throws IndexOutOfRangeException.
	/// </summary>
	public AudioClip[] spider_gen = new AudioClip[2];
	public AudioClip[] spider_die = new AudioClip[2];
	public AudioClip[] coin = new AudioClip[2];
	public AudioClip WildRun;
	public AudioClip WildFind;

	public AudioClip Sys_Menu;
	public AudioClip Sys_Touch;
	public AudioClip Sys_Page;
	public AudioClip Sys_Cancel;
	public AudioClip Sys_Alert;
	public AudioClip Sys_Camera;

	public void SetBgmVolumn(float volume){
		OwlSoundManager.Instance.SetBgmVolumn (volume);
	}
	public void SetSfxVolumn(float volume){
		OwlSoundManager.Instance.SetSfxVolumn (volume);
	}
	/// <summary>
	/// Looping applies to the music channel only.
	/// </summary>
	public void SetLoop(bool loop){
		OwlSoundManager.Instance.SetBgmLoop (loop);
	}
	//獲得完整版(獲得曼德拉草需演出)
	public void GetMandrakeSE(int mid){
		// Delegates to MandrakeSound, so the clip comes from the shared
		// Memory.Instance.mandrakeVoice list rather than from a field of this component.
		MandrakeSound(mid);
	}

	public void PotLevelUpSE(){
		// Plays the MissionClear clip through LevelUpSE; the PotLevelUP clip is played by
		// EventShowSE instead.
		LevelUpSE ();
	}

	//主場景BGM
	public void MainBGM(int index){
		// For example, MainBGM(0) with a saved MainBGM of 1 plays mainbgmList[1], while MainBGM(2)
		// plays bgmList[2].
		if(index==0){
			OwlSoundManager.Instance.PlayBgmWith(mainbgmList[Memory.Instance.MainBGM], Memory.Instance.musicvolum);
		}else{	
			OwlSoundManager.Instance.PlayBgmWith(bgmList[index], Memory.Instance.musicvolum);
		}
	}

	//特殊事件BGM
	public void HouseBG(){
		// Goes through the effect channel but is scaled by the music volume, so it follows the
		// music setting while HouseBellBG follows the sound setting.
		OwlSoundManager.Instance.PlaySfxWith(houseBG, Memory.Instance.musicvolum);
	}
	public void HouseBellBG(){
		OwlSoundManager.Instance.PlaySfxWith(HouseBell, Memory.Instance.soundvolum);
	}

	//生成蜘蛛音效
	public void SpiderGen(int type){
		OwlSoundManager.Instance.PlaySfxWith (spider_gen[type], Memory.Instance.soundvolum);
	}
	//捕抓蜘蛛音效
	public void SpiderDie(int type,int cointype){
		// Only type picks the clip; cointype does not change what plays.
		OwlSoundManager.Instance.PlaySfxWith (spider_die[type], Memory.Instance.soundvolum);
	}
	//獲得金幣音效
	public void GetCoin(int type){
		OwlSoundManager.Instance.PlaySfxWith (coin[type], Memory.Instance.soundvolum);
	}
	//曼德拉草聲音
	public void MandrakeSound(int mid){
			OwlSoundManager.Instance.PlaySfxWith (Memory.Instance.mandrakeVoice[mid], Memory.Instance.soundvolum);
	}
	//花開始發光
	public void FlowerGlowSE(){
		OwlSoundManager.Instance.PlaySfxWith (FlowerGlow, Memory.Instance.soundvolum);
	}
	//嘟嘟打開
	public void FlowerCompleteSE(){
		OwlSoundManager.Instance.PlaySfxWith (FlowerCompleteFx, Memory.Instance.soundvolum);
	}
	//嘟嘟發光
	public void EventShowSE(){
		OwlSoundManager.Instance.PlaySfxWith (PotLevelUP, Memory.Instance.soundvolum);
	}
	//購買東東
	public void BuyItemSE(){
		OwlSoundManager.Instance.PlaySfxWith (BuyItem, Memory.Instance.soundvolum);
	}
	//升等 獲得曼德拉草
	public void LevelUpSE(){
		OwlSoundManager.Instance.PlaySfxWith (MissionClear, Memory.Instance.soundvolum);
	}
	//扣金幣
	public void UseCoinSE(){
		OwlSoundManager.Instance.PlaySfxWith (UseCoin, Memory.Instance.soundvolum);
	}	
	//特殊音效
	public void SpecialFxSE(){
		OwlSoundManager.Instance.PlaySfxWith (SpecialFx, Memory.Instance.soundvolum);
	}
	//購買完成
	public void ShowItemSE(){
		OwlSoundManager.Instance.PlaySfxWith (ShowItem, Memory.Instance.soundvolum);
	}	
	//溫度計增加
	public void GetHeartSE(){
		OwlSoundManager.Instance.PlaySfxWith (GetHeart, Memory.Instance.soundvolum);
	}	
	//狂噴
	public void GetHeartUpSE(){
		OwlSoundManager.Instance.PlaySfxWith (GetHeartUp, Memory.Instance.soundvolum);
	}

	public void SysMenuSE(){
		OwlSoundManager.Instance.PlaySfxWith (Sys_Menu, Memory.Instance.soundvolum);
	}
	public void SysCameraSE(){
		OwlSoundManager.Instance.PlaySfxWith (Sys_Camera, Memory.Instance.soundvolum);
	}

	public void SysTouchSE(){
		OwlSoundManager.Instance.PlaySfxWith (Sys_Touch, Memory.Instance.soundvolum);
	}

	public void SysPageSE(){
		OwlSoundManager.Instance.PlaySfxWith (Sys_Page, Memory.Instance.soundvolum);
	}

	public void SysCancelSE(){
		OwlSoundManager.Instance.PlaySfxWith (Sys_Cancel, Memory.Instance.soundvolum);
	}

	public void SysAlertSE(){
		OwlSoundManager.Instance.PlaySfxWith (Sys_Alert, Memory.Instance.soundvolum);
	}
	public void SoundStop(){
		// Stops music only; effects already playing are not stopped here.
		OwlSoundManager.Instance.StopBgm ();
	}

	public void WildMandrakeRunSE(){
		OwlSoundManager.Instance.PlaySfxWith (WildRun, Memory.Instance.soundvolum);
	}
	public void WildMandrakeFindSE(){
		OwlSoundManager.Instance.PlaySfxWith (WildFind, Memory.Instance.soundvolum);
	}
	public void DrumRollSE(){
		OwlSoundManager.Instance.PlaySfxWith (DrumRoll, Memory.Instance.soundvolum);
	}
}
