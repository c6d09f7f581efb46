/*
 * Spawns two heart purchase effects: one at a fixed screen point, and one at this button, 10 units
 * lower on z.
 */
using UnityEngine;

public class heartBtn : MonoBehaviour {

    public GameObject heartBuyFX;
    public GameObject heartMoveFX;

	public void HeartBuyFx()
	{
		Instantiate(heartBuyFX, new Vector3(320,920,-150),Quaternion.identity);
        Instantiate(heartMoveFX, new Vector3(transform.position.x,transform.position.y,transform.position.z-10), Quaternion.identity);

	}
}
