/*
 * On Awake, gives every child mesh renderer the same material, picked at random from matList.
 */
using UnityEngine;

public class RoadLen : MonoBehaviour {
	public int idx;
	public float len;
	public bool mayOff_Y;
	public Material[] matList;
	void Awake () {
		int index = Random.Range (0,matList.Length);
		MeshRenderer[] renders = GetComponentsInChildren<MeshRenderer> ();
		foreach (MeshRenderer render in renders) {
			render.material = matList[index];
		}
	}
}
