using UnityEngine;
using System.Collections;
using DG.Tweening;

using System.Collections.Generic;

public class GroupUp:MonoBehaviour
{


    GameObject player;
    bool have = false;
    bool offset;
    public int off_y = 2;
	void Start ()
    {
        player = GameObject.FindWithTag("Ball");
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
        if(have)
        {
            return;
        }

        if(transform.position.z-player.transform.position.z<=4)
        {
            have = true;
            //播放过渡动画
            if (offset)
            {
                StartCoroutine(showCG());
            }
            
        }
	
	}

    void initPos()
    {
        Transform[] objPoss = GetComponentsInChildren<Transform>();
        List<Transform> lForBg = new List<Transform>();
        for (int i = 0; i < objPoss.Length; i++)
        {
            Transform tf = objPoss[i];
            if (tf.tag == "Group")
            {
                lForBg.Add(tf);
            }
        }
          float endOffset = 0;
        for (int i = 0; i < lForBg.Count;i++ )
        {
            Transform tf = lForBg[i];
            Vector3 pos =tf.transform.position;
            pos.y += off_y+ endOffset;
            tf.transform.position = pos;
        }

    }

   

    IEnumerator showCG()
    {


        playSound();
        Transform[] objPoss = GetComponentsInChildren<Transform>();


        foreach (Transform cube in objPoss)
        {
            if (cube.tag == "Group")
            {
                yield return new WaitForSeconds(0.1f);
         
                float toy = cube.transform.position.y - off_y;
                cube.DOMoveY(toy, 0.3f, false);
            }
            
        }
        
    }

    void playSound()
    {
       
        AudioClip ac = Resources.Load("up") as AudioClip;
        PlayAudioClip(ac);
    }
    private void PlayAudioClip(AudioClip clip)
    {
        if (clip==null)
        {
            return;
        }
        

        AudioSource aSou = gameObject.GetComponent<AudioSource>();
        if (aSou == null)
        {
            aSou = gameObject.AddComponent<AudioSource>();
  
        }
        aSou.clip = clip;
        aSou.transform.position = transform.position;
        aSou.Play();
    }
}
