/*
 * At start, destroys this button when the wild mandrake id is 0.
 */
using UnityEngine;

public class wild_btn : MonoBehaviour
{
	void Start(){

		if (Memory.Instance.nowWildMandrakeId == 0) {
			Destroy(this.gameObject);
		}
	}
}
