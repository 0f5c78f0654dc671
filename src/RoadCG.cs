/*
 * Outside speed mode, this moves every "Ground"-tagged child by off_y at start. When the ball gets
 * within 4 units in z, it plays the "up" sound and moves the children back one at a time, 0.1
 * seconds apart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class RoadCG : MonoBehaviour {

	public int off_y = -1;
	GameObject player;
	bool triggered;
	bool offset;

	void Start () {
		player = GameObject.FindWithTag ("Ball");
		// Tiles are offset only outside speed mode; offset keeps that choice, so showCG undoes
		// exactly what initPos did, even when the piece is reached during a boost.
		offset = !Global.inSpeed;
		if(offset){
			initPos();
		}
	}
	
	void Update () {
		if (triggered) {
			return;
		}
		float dis = transform.position.z - player.transform.position.z;
		if (dis <= 4) {
			triggered = true;
			if(offset){
				StartCoroutine(showCG());
			}
		}
	}

	void initPos(){
		// GetComponentsInChildren includes this object's own transform, so the root is shifted too
		// if it carries the "Ground" tag.
		Transform[] objs = GetComponentsInChildren<Transform> ();
		foreach(Transform obj in objs)
		{
			if(obj.tag == "Ground"){
				Vector3 pos = obj.transform.position;
				pos.y+=off_y;
				obj.transform.position = pos;
			}
		}
	}	

	//根据每个cube的位置进行排序
	void SortObjsByHeight(List<Transform> list){
		list.Sort (delegate(Transform t1,Transform t2){
			return t1.position.y.CompareTo(t2.position.y);
		});
	}

	IEnumerator showCG(){
		playSound ();
		 List<Transform> sortList = new List<Transform> ();
		Transform[] objs = GetComponentsInChildren<Transform> ();
		foreach(Transform obj in objs)
		{
			if(obj.tag == "Ground"){
				sortList.Add(obj);
			}
		}
		// Tiles are sorted by y, lowest first, only for a positive off_y; otherwise they move in
		// hierarchy order.
		if (off_y > 0) {
			SortObjsByHeight (sortList);
		}
		for(int i = 0 ; i < sortList.Count ; i++)
		{
			Transform obj = sortList[i];
			yield return new WaitForSeconds(0.1f);
			// With off_y at -1, a tile placed at y 3 was set to 2 in initPos and here tweens back
			// to 3 over 0.2 seconds.
			float toy = obj.transform.position.y - off_y;
			obj.transform.DOMoveY(toy,0.2f);
		}
	}

	void playSound(){
		AudioClip audio = Resources.Load<AudioClip>("up");
		PlayAudioClip (audio);
	}
	
	void PlayAudioClip(AudioClip clip){
		if (clip == null) {
			return;
		}
		AudioSource source = gameObject.GetComponent<AudioSource> ();
		if (source == null) {
			source = gameObject.AddComponent<AudioSource> ();
		}
		source.clip = clip;
		source.transform.position = transform.position;
		source.Play ();
	}
}
