/*
 * Once the ball is within 4 units in z, and outside speed mode, this plays the "up" sound. It then
 * drops each "Drop"-tagged child 6 units over one second, 0.1 seconds apart, and destroys each
 * child when its fall ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class RoadDrop : MonoBehaviour {
	GameObject player;
	bool triggered;
	
	void Start () {
		player = GameObject.FindWithTag ("Ball");
	}
	
	void Update () {
		if (triggered) {
			return;
		}
		float dis = transform.position.z - player.transform.position.z;
		if (dis <= 4) {
			triggered = true;
			if(!Global.inSpeed){
				StartCoroutine(showCG());
			}
		}
	}
	
	IEnumerator showCG(){
		playSound ();
		Transform[] objs = GetComponentsInChildren<Transform> ();
		foreach(Transform cube in objs)
		{
			// A child destroyed during an earlier wait compares equal to null, and the sequence
			// then ends.
			if(cube == null){
				StopCoroutine(showCG());
				yield break;
			}
			if(cube.tag == "Drop"){
				yield return new WaitForSeconds(0.1f);
				float toy = cube.transform.position.y - 6.0f;
				cube.transform.DOMoveY(toy,1.0f).OnComplete(()=>{
					dropOver(cube);
				});
			}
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
		// An AudioSource is added on first use, so the object needs none of its own.
		if (source == null) {
			source = gameObject.AddComponent<AudioSource> ();
		}
		source.clip = clip;
		source.transform.position = transform.position;
		source.Play ();
	}

	void dropOver(Transform o){
		Destroy(o.gameObject);
	}

}
