using UnityEngine;

public class RotaSky : MonoBehaviour {
	void Start () {
		transform.localEulerAngles = new Vector3(0,Random.Range(0,300),0);
	}
	
	// Update is called once per frame
	void Update () {
		// Turns one degree per second, a slow drift from a random start angle.
		transform.Rotate(0,Time.deltaTime,0);
	}
}
