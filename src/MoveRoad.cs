/*
 * Deletes this road piece once the ball is 8 or more units past it in z, after asking the ball to
 * add a new piece.
 */
using UnityEngine;

public class MoveRoad : MonoBehaviour {
	GameObject player;
	float dis;
	void Start () {
		player = GameObject.FindWithTag ("Ball");
	}

	void Update () {
		if (Global.gameOver) {
			return;
		}
		dis = Mathf.Abs (player.transform.position.z - transform.position.z);
		if (player.transform.position.z > transform.position.z && dis >= 8.0f) {
			addNewRoad ();
		}
	}
	
	void addNewRoad(){
		player.BroadcastMessage ("addNewRoad");
		Destroy (gameObject);
		Destroy (this);
	}
}
