/*
 * Sets up a transition for the child objects tagged Group. Unless the game is in speed mode, Start
 * pushes each Group 1 unit further along z. When the object tagged Ball comes within 4 units in z,
 * a coroutine plays the left sound and slides each Group back 1 unit over 0.3 seconds, starting
 * one every 0.1 seconds. The trigger fires only once, and in speed mode the groups stay put and
 * nothing plays.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class GroupCG:MonoBehaviour
{
    GameObject player;
    bool triggered = false;
    bool offset;
    void Start()
    {
        player = GameObject.FindWithTag("Ball");
        // Speed mode is read only here at Start, so a later change to Global.inSpeed does not
        // affect this block.
        offset = !Global.inSpeed;
        if (offset)
        {
            initPos();
        }

    }

    void Update()
    {
        if (triggered)
        {
            return;
        }
        // The distance is this object's z minus the ball's; for example, a block at z=20 and a
        // ball at z=16.5 give 3.5, which triggers.
        if (transform.position.z - player.transform.position.z <= 4)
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
        SortObjsByHeight(groups);

        float endOffset = 0;
        for (int i = 0; i < groups.Count; i++)
        {
            Transform tf = groups[i];
            Vector3 pos = tf.transform.position;
            pos.z += 1 + endOffset;
            tf.transform.position = pos;
        }

    }

    void SortObjsByHeight(List<Transform> list)
    {

        list.Sort(delegate(Transform t1, Transform t2)
        {
            return t1.position.y.CompareTo(t2.position.y);
        });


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

                // Subtracts the 1 that initPos added, returning the group to its placed z.
                float toz = cube.transform.position.z - 1;
                cube.DOMoveZ(toz, 0.3f, false);
            }

        }

    }

    void playSound()
    {

        AudioClip audio = Resources.Load<AudioClip>("left");
        PlayAudioClip(audio);
    }
    private void PlayAudioClip(AudioClip clip)
    {
        if (clip == null)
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
