/*
 * Places a pot from the player's stored level and wires its four flower slots. Start removes the
 * secret boost icon when this pot's boost entry is zero, hides getFlowerAllBtn, binds each child
 * flower to the FSM and its buy position, then loads the pot. Level zero parks the pot offscreen
 * and spawns a purchase post above its slot. Otherwise the pot moves to its slot with the sprite
 * for its attribute and level. SetFlowerID and DelFlowerID keep getFlowerId and getFlowerAllBtn in
 * step.
 */
using UnityEngine;

public class pot : MonoBehaviour
{
    public int potId;
    public int potAttribute;
    public int potLevel;
    public GameObject potbuypanel;
    public GameObject[] getFlowerId = new GameObject[4];

    public GameObject getFlowerAllBtn;
    
    public GameObject noTouch;
    private tk2dBaseSprite _sprite;
    private int temppotid;
    private int pot_open;

    private tk2dBaseSprite _pot;

    private GameObject boost_icon;

    public GameObject buyFX;
    public GameObject OpenFX;
    public GameObject UpgradeFX;
    
    private GameObject noTouchBlock;
    GameObject flowerObj;
    

    /// <summary>
    /// Index 0 is the offscreen spot for unbought pots, and indices 1 to 4 are slots by potId. So
    /// potId must be 1 to 4.
    /// </summary>
    Vector3[] type1 = { 
        new Vector3(0, -500, 0),
        new Vector3(150, 466, 80),
        new Vector3(490, 466, 80),
        new Vector3(170, 240, 42),
        new Vector3(470, 240, 42)
    };

    void Start()
    {

        // The boost array is zero-based, so potId 1 reads entry 0.
        if (Memory.Instance.secretProb_boost[potId - 1] == 0)
        {
            boost_icon = GameObject.Find(string.Format("secretBoost_{0}", potId.ToString())).gameObject;
            Destroy(boost_icon);
        }
        
        getFlowerAllBtn.SetActiveRecursively(false);
        _sprite = GetComponent<tk2dBaseSprite>();
        SetFlowerPos();
        
        LoadPot();
    }
    
    
    public void SetFlowerPos() {
        // Children named 1 to 4 each hold a flower. FSM variables flower1..flower4 and
        // buyFlowerPos1..4 share the same index.
        for (int i=1;i<=4;i++){
            flowerObj = transform.FindChild(i.ToString()).gameObject.transform.FindChild("flower").gameObject;
            flowerObj.GetComponent<flower>().SendPot = false;
            flowerObj.GetComponent<flower>().showCompFx = false;
            
            GetComponent<PlayMakerFSM>().Fsm.Variables.GetFsmGameObject("flower" + i).Value = flowerObj;					
            (transform.FindChild(string.Format("buyFlowerPos{0}",i))).gameObject.GetComponent<flowerBuy>().SetShow(potId,i,flowerObj);
        }
    }

    void ChangeSprite(string spriteName)
    {
        _sprite.spriteId = _sprite.GetSpriteIdByName(spriteName);
    }

    void LoadPot()
    {
        int[] userData = msystem.LoadUserData();
        // Pot levels start at user data index 3, so potId 1 reads index 3 and potId 4 reads index
        // 6.
        potLevel = userData[potId + 2];

        if (userData[potId + 2] == 0)
        {
            transform.position = type1[0];
			Vector3 v = type1[potId];
			v.y+=56;
            GameObject goPost = (GameObject)Instantiate(potbuypanel, v, Quaternion.identity);
            goPost.GetComponent<potPost>().potId = potId;
            goPost.GetComponent<potPost>().LoadPotPost();
        }
        else
        {
            transform.position = type1[potId];
        }
        // For example, attribute 2 at level 1 gives sprite pot_02_1.
        ChangeSprite(string.Format("pot_0{0}_{1}", potAttribute, userData[potId + 2]));
    }

    void potBuyFx()
    {
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().PotLevelUpSE();
        Vector3 vt = type1[potId];
        vt.z-=50;
        Instantiate(buyFX, vt, Quaternion.identity);
        Instantiate(OpenFX, vt, Quaternion.identity);
    }
    
    public void potUpgradeFx() {
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().PotLevelUpSE();
        Vector3 vt = type1[potId];
        vt.z-=50;
        Instantiate(buyFX, vt, Quaternion.identity);
        Instantiate(UpgradeFX, vt, Quaternion.identity);
    }
    
    public void SetFlowerID(string index,GameObject flowerObj) {
        getFlowerId[System.Convert.ToInt32(index)-1] = flowerObj;
        gameObject.GetComponent<potUpgradebtn>().GetFlower = true;
        getFlowerAllBtn.SetActiveRecursively(true);
    }
    
    public void DelFlowerID(string index) {
        getFlowerId[System.Convert.ToInt32(index)-1] = null;
        
        bool tempV = false;
        // The button stays on while any of the four slots still holds a flower.
        for (int i=0;i<4;i++) {
            if(getFlowerId[i] != null){
                tempV = true;
            }
        }
        
        gameObject.GetComponent<potUpgradebtn>().GetFlower = tempV;
        getFlowerAllBtn.SetActiveRecursively(tempV);
    }
    
    void CreateTouchBlock(){
        noTouchBlock = (GameObject)Instantiate(noTouch, new Vector3(320, 480, -240), Quaternion.identity);
    }
    
    void DelTouchBlock(){
        Destroy(noTouchBlock);
    }
}
