using UnityEngine;

public class RoateProp : MonoBehaviour {
	void Start () {
		// A random starting angle of 0 to 90 degrees keeps pickups from spinning in step.
		transform.localEulerAngles = new Vector3(0,Random.Range(0,90),0);
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(0,50*Time.deltaTime,0);
	}
}
