/*
 * Shifts the child objects tagged Group vertically and slides them back as the ball approaches. At
 * Start, off_y becomes 2 or -2 with even odds, overriding any inspector value. Outside speed mode,
 * every Group is then moved by off_y in y. When the ball comes within 4 units in z, a single-shot
 * coroutine plays the up sound and moves each Group back by off_y over 0.3 seconds, with starts
 * staggered 0.1 seconds apart.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

using System.Collections.Generic;

public class GroupUp:MonoBehaviour
{


    GameObject player;
    bool triggered = false;
    bool offset;
    public int off_y = 2;
	void Start ()
    {
        player = GameObject.FindWithTag("Ball");
        // Integer Random.Range(0,100) returns 0 to 99, so the values 0 to 49, half the range, flip
        // the offset to -2.
        if (Random.Range(0, 100) < 50)
        {
            off_y = -2;
        }
        offset = !Global.inSpeed;
        if (offset)
        {
            initPos();
        }

	}
	
	// Update is called once per frame
	void Update () {
        if(triggered)
        {
            return;
        }

        // Fires once, when the ball is 4 or fewer units behind this block in z; triggered makes
        // later frames return early.
        if(transform.position.z-player.transform.position.z<=4)
        {
            triggered = true;
            //播放过渡动画
            if (offset)
            {
                StartCoroutine(showCG());
            }
            
        }
	
	}

    void initPos()
    {
        Transform[] objs = GetComponentsInChildren<Transform>();
        List<Transform> groups = new List<Transform>();
        for (int i = 0; i < objs.Length; i++)
        {
            Transform tf = objs[i];
            if (tf.tag == "Group")
            {
                groups.Add(tf);
            }
        }
          float endOffset = 0;
        for (int i = 0; i < groups.Count;i++ )
        {
            Transform tf = groups[i];
            Vector3 pos =tf.transform.position;
            pos.y += off_y+ endOffset;
            tf.transform.position = pos;
        }

    }

   

    IEnumerator showCG()
    {


        playSound();
        Transform[] objs = GetComponentsInChildren<Transform>();


        foreach (Transform cube in objs)
        {
            if (cube.tag == "Group")
            {
                yield return new WaitForSeconds(0.1f);
         
                // Undoes the initPos shift: with off_y -2, a group placed at y 5 starts at 3 and
                // slides back to 5.
                float toy = cube.transform.position.y - off_y;
                cube.DOMoveY(toy, 0.3f, false);
            }
            
        }
        
    }

    void playSound()
    {
       
        AudioClip audio = Resources.Load<AudioClip>("up");
        PlayAudioClip(audio);
    }
    private void PlayAudioClip(AudioClip clip)
    {
        if (clip==null)
        {
            return;
        }
        

        AudioSource source = gameObject.GetComponent<AudioSource>();
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
  
        }
        source.clip = clip;
        source.transform.position = transform.position;
        source.Play();
    }
}
