/*
 * Runs a tappable spider whose display is driven by a PlayMakerFSM. The object's name sets its
 * timer, spawn chance and reward. While the scene is main, Update rolls at most once per timer
 * cycle, and a hit shows the spider at a random position. Tapping spawns a death effect and a coin
 * or icon_eru icon carrying the reward, then hides the spider.
 */
using UnityEngine;
using SmoothMoves;

public class spider : MonoBehaviour {
	public GameObject die_particle;
	public GameObject gen_particle;
	public GameObject icon_coin;
	public GameObject icon_eru;
	public GameObject audioControl;
	
	string type;
	int genSpider;
	bool showSpider;
	bool setRandom;
	float gettimeset;
	int genprob = 100;
	int motherSpiderProb = 20;
	
	int spiderType;
	
	void Start () {
		HideSpider();
		
		GetComponent<tk2dButton>().ButtonDownEvent += touchSpider;
		
		if (transform.name == "Spider_m") {
			gettimeset = 30;
			spiderType = 1;
		}
		else if (transform.name == "Spider_s") {
			gettimeset = 10;
			// Spider_s rolls Random.Range(1, 20), which gives 1..19 and is always at most 20, so
			// every roll shows it. Spider_m rolls 1..99 and shows on 20 of 99.
			genprob = motherSpiderProb;
			spiderType = 0;
		}
	}
	
	void Update () {
		// Camera 축소 등으로 의도하지 않은 포지션 조정 시
		if (Memory.Instance.toScene == "main") {
			// The ceiling of the remainder runs 1..gettimeset. With 30, the roll fires once the
			// remainder passes 29, and setRandom re-arms only when it drops to at most 1.
			genSpider = Mathf.CeilToInt(Time.time % gettimeset);
		
			if(!showSpider && genSpider == gettimeset && setRandom == true) {
				int rand = Random.Range(1,genprob);
				
				if (rand <= motherSpiderProb) {
					audioControl.GetComponent<soundControl>().SpiderGen(spiderType);
					ShowSpider();
				}
					
				setRandom = false;
			}
			
			if (Mathf.CeilToInt(Time.time % gettimeset) == 1) {
				setRandom = true;
			}
		}
	}
	
	void touchSpider (tk2dButton source) {
		type = source.transform.name;
		Instantiate(die_particle, new Vector3(source.transform.position.x, source.transform.position.y, source.transform.position.z), Quaternion.identity);	
		
		int getcoin = 0;
		int gettype = 1;
		GameObject icn_coin = icon_coin;
		if (type == "Spider_m") {
			// checkeru is 1..99, so 50 of 99 taps give 1 of type 2 with icon_eru, and the rest
			// give 5 of type 1.
			int checkeru = Random.Range(1,100);
			if (checkeru <= 50) {
				getcoin = 1;
				gettype = 2 ;
				icn_coin = icon_eru;
			}
			else {
				getcoin = 5;
				gettype = 1;
			}
			msystem.SaveTutoData(102,1);
		}
		else if (type == "Spider_s") {
			getcoin = 1;
			gettype = 1;
			msystem.SaveTutoData(101,1);
		}
		
		GameObject newCoin = (GameObject)Instantiate(icn_coin, new Vector3(source.transform.position.x, source.transform.position.y, source.transform.position.z), Quaternion.identity);
		
		coin_touch script = newCoin.GetComponent<coin_touch>();
		script.type = gettype;
		script.getcoin = getcoin;
		
		audioControl.GetComponent<soundControl>().SpiderDie(spiderType, gettype-1);
		HideSpider();
	}
	
	void ShowSpider () {
		Instantiate(gen_particle, new Vector3(transform.position.x, transform.position.y, transform.position.z-10), Quaternion.identity);
		
		GetComponent<PlayMakerFSM>().Fsm.Variables.GetFsmFloat("pos_x").Value = System.Convert.ToSingle(Random.Range(50, 590));
		GetComponent<PlayMakerFSM>().Fsm.Variables.GetFsmFloat("pos_y").Value = System.Convert.ToSingle(Random.Range(200, 800));
		
		GetComponent<PlayMakerFSM>().Fsm.Event("show");
		showSpider = true;
	}
	
	void HideSpider() {
		GetComponent<PlayMakerFSM>().Fsm.Event("hide");
		showSpider = false;
	}
}
