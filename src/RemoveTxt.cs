/*
 * Shows a score as sprite digits that float upward for two seconds before the object is destroyed.
 */
using UnityEngine;

public class RemoveTxt : MonoBehaviour {
	public GameObject[] numList;
	public int score;

	void Start () {
		showNum (score);
		Destroy (gameObject,2.0f);
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate(Vector2.up*Time.deltaTime*2.0f);
	}

	void showNum(int n){
		// numList holds digit prefabs at indices 0 to 9 and a title prefab at 10. The digits start
		// 0.18 to the right, and each one advances the next by its sprite width.
		GameObject title = Instantiate(numList[10]);
		title.transform.SetParent (transform);
		title.transform.position = transform.position;
		
		char[] charArray = n.ToString().ToCharArray();
		float off = 0.18f;
		foreach(char c in charArray){
			int num = int.Parse(c.ToString());
			GameObject item = Instantiate(numList[num]);
			item.transform.SetParent (transform);
			SpriteRenderer r = item.GetComponent<SpriteRenderer>();
			Vector3 pos = transform.position;
			item.transform.position = new Vector3(pos.x+off,pos.y,pos.z);
			off+=r.sprite.bounds.size.x;
		}
	}
}
