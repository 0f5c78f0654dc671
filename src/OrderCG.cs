/*
 * Shifts each listed group by its initPos at start. When the ball comes within 4 units in z, it
 * tweens the groups back one after another, each over 0.3 seconds.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class OrderCG : MonoBehaviour {

	[Serializable]
	public class Order{
		public GameObject group;
		public Vector3 initPos;
	}
	public Order[] orderList;
	GameObject player;
	bool triggered;

	// Use this for initialization
	void Start () {
		player = GameObject.FindWithTag ("Ball");
		for (int i = 0; i < orderList.Length; i++) {
			Order o = orderList[i];
			o.group.transform.position += o.initPos;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (triggered) {
			return;
		}
		float dis = transform.position.z - player.transform.position.z;
		if (dis <= 4) {
			triggered = true;
			showCG();
		}
	}

	void showCG(){
		Sequence mySequence = DOTween.Sequence ();
		for (int i = 0; i < orderList.Length; i++) {
			Order o = orderList[i];
			// Subtracting initPos undoes the shift from Start, returning the group to where it was
			// placed.
			Vector3 to = o.group.transform.position - o.initPos;
			mySequence.Append(o.group.transform.DOMove (to, 0.3f));
		}
	}
}
