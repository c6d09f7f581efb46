/*
 * Runs the book main menu. On Start it restores the last category from Memory.Instance.book_cate
 * and writes three "owned / total" counters. Each category button plays a tap sound, stores its
 * category number and spawns that category's list panel. BackMenu hands control back to the main
 * menu button and destroys this menu.
 */
using UnityEngine;

public class bookmain : MonoBehaviour {
	
	public GameObject bookMenuBG;
	
	public GameObject secret_Txt;
	public GameObject normal_Txt;
	public GameObject illust_Txt;
	public GameObject back_Btn;
	public GameObject subCategoryMenu;
	public GameObject illustObj;	
	public GameObject mandrakeDetailObj;
	
	int category_menu;
	
	int normal;
	int illust;
	
	int storyCount;
	
	public GameObject loadingScr;
	public GameObject[] listWin = new GameObject[4];
	public GameObject book_mandrake_Panel;
	public GameObject book_story_Panel;
	public GameObject book_illust_Panel;
	
	public GameObject[] subtitle = new GameObject[2];

	void Start () {
		category_menu = Memory.Instance.book_cate;
		ShowBookCount();
	}
	
	void ShowBookCount () {
		normal = msystem.GetAllMandrakeCount();
		illust = msystem.GetIllustHaveCount();
		storyCount = msystem.GetStoryCount();
		
		// By the code, secret_Txt shows mandrake counts and normal_Txt shows story counts, e.g.
		// "12 / 40".
		secret_Txt.GetComponent<UILabel>().text = normal + " / " + msystem.GetFullMandrakeCount();
		
		normal_Txt.GetComponent<UILabel>().text = storyCount + " / " + msystem.GetFullStoryCount();
		
		illust_Txt.GetComponent<UILabel>().text = illust + " / " + msystem.GetFullIllustCount();
	}
	
	void BackMenu () {
		GameObject.Find("main_btn").gameObject.GetComponent<mainmenu>().touchOption();
		Destroy(gameObject);
	}
	
	void ShowMandrakeList () {
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		
		// Category numbers are 3 for mandrakes, 2 for stories and 1 for illustrations. Storing it
		// in Memory lets the next Start restore it.
		category_menu = 3;
		Memory.Instance.book_cate = category_menu;
		Instantiate(book_mandrake_Panel, new Vector3(3200, 0, -340), Quaternion.identity);
	}
	
	void ShowStoryList () {
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		
		category_menu = 2;
		Memory.Instance.book_cate = category_menu;
		Instantiate(book_story_Panel, new Vector3(3200, 0, -340), Quaternion.identity);
	}
	
	void ShowIllustList () {
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		
		category_menu = 1;
		Memory.Instance.book_cate = category_menu;
		Instantiate(book_illust_Panel, new Vector3(3200, 0, -340), Quaternion.identity);
	}
}
