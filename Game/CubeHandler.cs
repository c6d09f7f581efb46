using UnityEngine;

public class CubeHandler : MonoBehaviour
{

		void Start ()
		{
	
		}

		// Update is called once per frame
		void Update ()
		{
				// Turns 1 degree per frame about (1,1,0), so the speed depends on frame rate.
				transform.Rotate (new Vector3 (1, 1, 0), 1);
		}
}
