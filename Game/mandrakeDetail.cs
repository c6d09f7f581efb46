/*
 * Shows the detail view for the mandrake named in Memory.mandrakeDetail. ViewMandrakeStart looks
 * up its numeric id and requests an asset bundle named from that id and the rare flag, then fills
 * the text labels through ShowInfo without waiting for the bundle. When the bundle arrives,
 * ShowMandrake instantiates its "mPanel" prefab and ChangeMandrakeImage sets the sprite and hooks
 * the touch voice. Update watches for that instance and fires the back-button FSM event once.
 * BtnBack unloads the bundle and the banner's bundle if one was loaded, then destroys the spawned
 * sprite and this object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using OwlCodeExtensions;

public class mandrakeDetail : MonoBehaviour {
	
	public GameObject back_btn;
	public GameObject mandrakePanel;
	
	public GameObject masterMax;  // 마스터 만드라고라의 카운트 정보 표시 온/오프
	public GameObject _rareIcon;  // 레어 정보 표시 상황에 따라서 온오프
	public GameObject _TxtAttr;
	public GameObject _TxtmName;
	public GameObject _TxtPrice;
	
	public GameObject _TxtDis;  // 설명문
	
	public GameObject _TxtGroupName;  // 만드라고라 그룹 정보
	
	public GameObject _TextTime;
	
	public GameObject _gradeIcon;  // 등급에 따라서 정보가 다름 ( 히든마운드 : 0 , 이벤트 : event, 컴플릿 : complete )
	
	public GameObject _ciBanner;
	
	/// <summary>
	/// Looked up from mdataKey by the detail sprite name; used for the bundle file name and the
	/// voice lookup.
	/// </summary>
	private int mandrakeid;
	
	private GameObject GetmandrakeObj;
	private GameObject mandrakeSprite;
	
	private GameObject SoundCtr;
	
	AssetBundle get_AssetBundle;
	
	/// <summary>
	/// Set only when ShowInfo hands a logo to the banner; BtnBack destroys the banner's bundle only
	/// when this is true.
	/// </summary>
	bool loadCibanner =false;
	
	private string openUrl;
	
	/// <summary>
	/// Makes Update send BackBtnShow only once.
	/// </summary>
	private bool ShowMandrakeBtn = false;

	public void ViewMandrakeStart(){
		
		SoundCtr = GameObject.Find("soundControl").gameObject;
		mandrakeid = Memory.Instance.mdataKey[Memory.Instance.mandrakeDetail];
		
		// E.g. id 12 with mandrakeRare 1 gives "Mandrake121.unity3d".
		string gachefilename = string.Format("Mandrake{0}{1}.unity3d",mandrakeid.ToString(),Memory.Instance.mandrakeRare.ToString());
		
		GetComponent<AssetBundleLoader>().GetSingleAssetBundle(gachefilename, ShowMandrake);
		
		ShowInfo(Memory.Instance.mandrakeDetail);
		
	}
	
	void ShowMandrake(AssetBundle tmp_AssetBundle){

		GetmandrakeObj =tmp_AssetBundle.Load("mPanel") as GameObject;
		// Placed 320 units right of this panel and 10 nearer in z, at a fixed y of 522.
		mandrakeSprite =Instantiate(GetmandrakeObj, new Vector3(transform.position.x + 320,522,transform.position.z -10),Quaternion.identity) as GameObject;
		
		// Kept so that BtnBack can unload it along with the objects loaded from it.
		get_AssetBundle = tmp_AssetBundle;
		
		ChangeMandrakeImage();
		
	}
	
	void ChangeMandrakeImage(){
		
		// The sprite is found by the same name used as the detail key, and all three button states
		// use that one frame.
		mandrakeSprite.GetComponent<tk2dBaseSprite>().spriteId =mandrakeSprite.GetComponent<tk2dBaseSprite>().GetSpriteIdByName(Memory.Instance.mandrakeDetail);
		
		tk2dButton btn = mandrakeSprite.GetComponent<tk2dButton>();	  
		btn.buttonPressedSprite = Memory.Instance.mandrakeDetail;
		btn.buttonDownSprite = Memory.Instance.mandrakeDetail;
		btn.buttonUpSprite = Memory.Instance.mandrakeDetail;
		// Each call adds another handler; ShowMandrake calls this once per loaded bundle.
		btn.ButtonDownEvent += new tk2dButton.ButtonHandlerDelegate (MandrakeVoice);
		
		
	}
	
	void Update(){
		
		// The BackBtnShow event is sent only after the bundle callback has created mandrakeSprite,
		// so BtnBack can't run before get_AssetBundle is set.
		if(ShowMandrakeBtn == false && mandrakeSprite != null) {
			GetComponent<PlayMakerFSM>().Fsm.Event("BackBtnShow");
			ShowMandrakeBtn=true;
		}
		
		return;
	}
	
	void ShowInfo(string _spriteName){
		
		string _textMag;
		string _priceMsg;
		string _AtteribeCount;
		
		int _Attr = 0;
		int _mandid =0;
		
		Dictionary<string, string> GetList = msystem.LoadMandrakeData(_spriteName);
				
		
		// The data holds the literal text "null" for an empty value; OpenUrlBtn checks the url the
		// same way.
		if( GetList["ci_logo"] != "null" )
		{
			_ciBanner.GetComponent<mandrakeBanner>().ShowLogo(GetList["ci_logo"]);
			loadCibanner=true;
		}
		
		openUrl = GetList["url"];
		
		// 등급 온오프
		if(GetList["grade"] == "0"){
			// "0" hides the whole grade icon. "secret", "complete" and "event" hide the five stars
			// and the other two special icons, leaving the matching one on. Any other value is
			// read as a star count.
			_gradeIcon.SetActiveRecursively(false);
		}else if(GetList["grade"] == "secret"){
			
			_gradeIcon.transform.FindChild("grade1").gameObject.SetActiveRecursively(false);
			_gradeIcon.transform.FindChild("grade2").gameObject.SetActiveRecursively(false);
			_gradeIcon.transform.FindChild("grade3").gameObject.SetActiveRecursively(false);
			_gradeIcon.transform.FindChild("grade4").gameObject.SetActiveRecursively(false);
			_gradeIcon.transform.FindChild("grade5").gameObject.SetActiveRecursively(false);
			
			_gradeIcon.transform.FindChild("complete_icon").gameObject.SetActiveRecursively(false);
			_gradeIcon.transform.FindChild("event_icon").gameObject.SetActiveRecursively(false);
						
		}else if(GetList["grade"] == "complete"){

			_gradeIcon.transform.FindChild("grade1").gameObject.SetActiveRecursively(false);
			_gradeIcon.transform.FindChild("grade2").gameObject.SetActiveRecursively(false);
			_gradeIcon.transform.FindChild("grade3").gameObject.SetActiveRecursively(false);
			_gradeIcon.transform.FindChild("grade4").gameObject.SetActiveRecursively(false);
			_gradeIcon.transform.FindChild("grade5").gameObject.SetActiveRecursively(false);
			
			_gradeIcon.transform.FindChild("secret_icon").gameObject.SetActiveRecursively(false);
			_gradeIcon.transform.FindChild("event_icon").gameObject.SetActiveRecursively(false);
			
		}else if( GetList["grade"] == "event"){

			_gradeIcon.transform.FindChild("grade1").gameObject.SetActiveRecursively(false);
			_gradeIcon.transform.FindChild("grade2").gameObject.SetActiveRecursively(false);
			_gradeIcon.transform.FindChild("grade3").gameObject.SetActiveRecursively(false);
			_gradeIcon.transform.FindChild("grade4").gameObject.SetActiveRecursively(false);
			_gradeIcon.transform.FindChild("grade5").gameObject.SetActiveRecursively(false);
			
			_gradeIcon.transform.FindChild("complete_icon").gameObject.SetActiveRecursively(false);
			_gradeIcon.transform.FindChild("secret_icon").gameObject.SetActiveRecursively(false);
			
		}else{
			
			_gradeIcon.transform.FindChild("grade1").gameObject.SetActiveRecursively(false);
			_gradeIcon.transform.FindChild("grade2").gameObject.SetActiveRecursively(false);
			_gradeIcon.transform.FindChild("grade3").gameObject.SetActiveRecursively(false);
			_gradeIcon.transform.FindChild("grade4").gameObject.SetActiveRecursively(false);
			_gradeIcon.transform.FindChild("grade5").gameObject.SetActiveRecursively(false);
			
			_gradeIcon.transform.FindChild("complete_icon").gameObject.SetActiveRecursively(false);
			_gradeIcon.transform.FindChild("secret_icon").gameObject.SetActiveRecursively(false);
			_gradeIcon.transform.FindChild("event_icon").gameObject.SetActiveRecursively(false);
			
			// All icons are hidden first, then stars 1..n are shown; e.g. grade "3" turns on
			// grade1 to grade3.
			for(int i = 1; i <= GetList["grade"].ToInt() ; i++ ){
				_gradeIcon.transform.FindChild("grade"+i).gameObject.SetActiveRecursively(true);
			}
			
		}
		
		// The group title row is category + 1; e.g. category "0" reads row "1".
		string famName =OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataById("mandrakeGroup","title",(Convert.ToInt32(GetList["category"])+1).ToString());
		
		// 만드라고라 그룹
		_TxtGroupName.GetComponent<UISysFontLabel>().Text = famName;					
		
		// 만드라고라 속성 및 이름
		_Attr = Convert.ToInt32(GetList["attribute"]);
		_AtteribeCount =msystem.TextLoad(_Attr);		
		// The label reads as: attribute text, " No.", number, then category name.
		_AtteribeCount = _AtteribeCount + " No." + GetList["no"]+ " " + GetList["category_name"];		
		_TxtAttr.GetComponent<UISysFontLabel>().Text =_AtteribeCount;									
				
		_TxtmName.GetComponent<UISysFontLabel>().Text = GetList["character_name"];
		
		// 만드라고라 혹의 숫자에 따른 책의 가격 및 보유한 책의 권 수 정보
		_mandid = Convert.ToInt32(GetList["id"]);
		// Price and owned book count both depend on the rare flag as well as the id.
		int _msCoin = msystem.GetMandrakeCoin(Convert.ToInt32(GetList["id"]) , Memory.Instance.mandrakeRare);	
		_priceMsg = _msCoin.ToString()+" "+msystem.TextLoad(41);	
		int _openBook = msystem.LoadBookData(Memory.Instance.mandrakeRare , _mandid);		
		_textMag = _openBook.ToString()+" "+msystem.TextLoad(5);
		
		// The rare view uses dis2 and hides the master counter; the normal view hides the rare
		// icon, uses dis1 and shows progress toward maxBook.
		if(Memory.Instance.mandrakeRare == 1){  //마스터 (레어)
			_TxtDis.GetComponent<UISysFontLabel>().Text = msystem.TextConvert(GetList["dis2"]);
			masterMax.SetActiveRecursively(false);
		}else{   //이볼브드 (일반)
						
			_rareIcon.SetActiveRecursively(false);
			_TxtDis.GetComponent<UISysFontLabel>().Text = msystem.TextConvert(GetList["dis1"]);
			
			UISysFontLabel masterMaxText = masterMax.transform.FindChild("count").gameObject.GetComponent<UISysFontLabel>();
			
			int maxBook = msystem.LoadBookMax(_mandid);
			
			// E.g. 3 of 5 books shows "<label> 3/5" and hides the complete marker; at or above the
			// max the marker stays and the rare probability replaces the count.
			if(_openBook < maxBook){  // 모든 책의 개수가 만드라고라 별 책의 개수보다 적을때 
				masterMax.transform.FindChild("complete").gameObject.SetActiveRecursively(false);
				masterMaxText.Text = string.Format("{0} {1}/{2}" , msystem.TextLoad(156) , _openBook , maxBook);
			}else{  // 모든 북의 개수가 만드라고라 별 책의 개수와 같을때
				
				string _gachaProp = string.Format("{0} : {1}",msystem.TextLoad(268),GetList["rare_prob"]);
				masterMaxText.Text = _gachaProp;
			}
			
						
			// 게이지 바
			float _sliderS = 0f;
			
			// The gauge shows the owned fraction; e.g. 3 of 5 gives 0.6.
			_sliderS = (float)_openBook/(float)maxBook;
			
			masterMax.transform.FindChild("gauge").gameObject.GetComponent<UISlider>().sliderValue= _sliderS;
			
		}
		
		
		
		_textMag = _priceMsg+Environment.NewLine+_textMag;
		
		_TxtPrice.GetComponent<UISysFontLabel>().Text = _textMag;
		
		
		// Line breaks are stored as the two characters "/n" and replaced with real newlines.
		_TextTime.GetComponent<UISysFontLabel>().Text = GetList["time_show"].Replace("/n",Environment.NewLine);;
		
	}
	
	void BtnBack(){
		
		SoundCtr.GetComponent<soundControl>().SysCancelSE();
		
		// Order: the bundle is unloaded, then the banner bundle if one was loaded, then the
		// spawned sprite and this object are destroyed.
		get_AssetBundle.Unload(true);
		
		if( loadCibanner==true )
		{
			_ciBanner.GetComponent<mandrakeBanner>().DestroyBundle();
		}
		
		Destroy(mandrakeSprite);
		
		Destroy(gameObject);
		
	}
	
	//터치 보이스
	void MandrakeVoice(tk2dButton source){
		// A voice plays only when mandrakeList marks voice_on as "1" for this id; the sound index
		// is id - 1, so id 1 plays index 0.
		if(OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataById("mandrakeList", "voice_on", mandrakeid.ToString())=="1")
		{
			SoundCtr.GetComponent<soundControl>().MandrakeSound(mandrakeid-1);
		}
		
	}
	
	void KakaoStory(){
		
		SoundCtr.GetComponent<soundControl>().SysTouchSE();
		
	}
	
	void OpenUrlBtn(){
		
		// Skips both a real null and the literal text "null".
		if(openUrl != "null" && openUrl !=null){
			Application.OpenURL(openUrl);	
		}
		
	}
	
}
