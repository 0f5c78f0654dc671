using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class GroupCG:MonoBehaviour
{
    GameObject player;
    bool have = false;
    bool offset;
    void Start()
    {
        player = GameObject.FindWithTag("Ball");
        offset = !Global.inSpeed;
        if (offset)
        {
            initPos();
        }

    }

    void Update()
    {
        if (have)
        {
            return;
        }
        if (transform.position.z - player.transform.position.z <= 4)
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
        SortObjsByDistance(lForBg);

        float endOffset = 0;
        for (int i = 0; i < lForBg.Count; i++)
        {
            Transform tf = lForBg[i];
            Vector3 pos = tf.transform.position;
            pos.z += 1 + endOffset;
            tf.transform.position = pos;
        }

    }

    void SortObjsByDistance(List<Transform> list)
    {

        list.Sort(delegate(Transform t1, Transform t2)
        {
            return t1.position.y.CompareTo(t2.position.y);
        });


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

                float toz = cube.transform.position.z - 1;
                cube.DOMoveZ(toz, 0.3f, false);
            }

        }

    }

    void playSound()
    {

        AudioClip ac = Resources.Load("left") as AudioClip;
        PlayAudioClip(ac);
    }
    private void PlayAudioClip(AudioClip clip)
    {
        if (clip == null)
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
