/*
 * Drives the player ball in an endless runner: Start applies a saved skin and lays six random road
 * pieces end to end, FixedUpdate pushes the body forward at a set z speed, and Update handles the
 * first tap, later jumps and falling off the track. Collisions and triggers award points, end the
 * run, or start the big and speed power-ups, which share the inBig, bigTime and speed fields with
 * the per-frame code. Update, FixedUpdate and each collision and trigger handler return early once
 * Global.gameOver is set. GameOver saves the best score, counts deaths toward unlocking the next
 * skin, and shows the end screen after a delay.
 */
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class GameCtrl : MonoBehaviour
{

    Rigidbody body;

    public GameObject[] roadList;

    /// <summary>
    /// Most recently spawned road; addNewRoad places the next piece after it, so a road assigned
    /// here in the Inspector becomes the anchor for the first spawned piece.
    /// </summary>
    public GameObject lastRoad;

    Vector3 newVelocity;
    Vector3 newPos;

    /// <summary>
    /// Forward z speed written each physics step: 5 normally, 20 during the speed power-up.
    /// </summary>
    private float speed = 5f;



    /// <summary>
    /// Set by touching a Ground object and cleared on leaving one; every jump after the first tap
    /// needs it true.
    /// </summary>
    bool grounded;

    public AudioClip jumpClip,zjClip,deadClip,waterClip,landClip,speedClip;


    public UICtrl ui;

    /// <summary>
    /// idx of the last road landed on; it starts at 0, so landing on a road whose idx is 0 gives no
    /// points.
    /// </summary>
    int current_roadIdx;

    int score;

    public GameObject waterCubePre;
    public GameObject waterEffPre;


    public GameObject rocketPrefab;
    public GameObject rainbowPrefab;


     

    TrailRenderer trail;
    SphereCollider mycollider;

    /// <summary>
    /// inBig marks the enlarged state; bigTime holds its remaining seconds, counted down by
    /// checkBigState.
    /// </summary>
    bool inBig;
    float bigTime;

    public Material[] matList;



    bool start;

    void Start()
    {

        // The stored skin index can equal matList.Length, because openNewPlayer increments it up to
        // that value. Any index out of range gets a random skin instead.
        int headIdx = PlayerPrefs.GetInt("headIdx");

        if (headIdx >= matList.Length)
        {
            headIdx = Random.Range(0, matList.Length);
        }

        GetComponent<MeshRenderer>().material = matList[headIdx];



        trail = GetComponent<TrailRenderer>();


        mycollider = GetComponent<SphereCollider>();

        body = GetComponent<Rigidbody>();

        for (int i = 0; i < 6; i++)
        {
            addNewRoad();
        }

        // Physics.gravity is global, so -60 applies to every rigidbody in the scene.
        Physics.gravity = new Vector3(0, -60, 0);

        

        ui.showTimeUI(false);

        
 
    }

    /// <summary>
    /// Picks a random prefab and places it 1.2 units past the end of lastRoad. Example: lastRoad at
    /// z 14 with len 10 puts the new piece at z 25.2.
    /// </summary>
    void addNewRoad()
    {
        int i = Random.Range(0,roadList.Length);

        GameObject road = Instantiate(roadList[i]);

        if(lastRoad == null)
        {
            road.transform.position = new Vector3(0,0,14);
        }else
        {
            RoadLen len = lastRoad.GetComponent<RoadLen>();
            Vector3 newPos = road.transform.position;
            newPos.z = lastRoad.transform.position.z + len.len + 1.2f;
            road.transform.position = newPos;
            
        }


        road.AddComponent<MoveRoad>();

        lastRoad = road;

        // The water and rainbow rolls are independent, so one piece can get both (40% and 10%
        // chance).
        if(Random.Range(0,100) < 40)
        {
            addRandomWater(road);
        }

        if (Random.Range(0, 100) < 10)
        {

            addRandomRainbow(road);
        }

    }

    /// <summary>
    /// Collects children tagged Ground whose world y is exactly 0 (the road root is included in
    /// GetComponentsInChildren) and drops a water cube at x 0, y 0.3 over a random one; a road with
    /// no such tile gets no water.
    /// </summary>
    void addRandomWater(GameObject road)
    {
        List<Transform> list  = new List<Transform>();

        foreach (Transform item in road.GetComponentsInChildren<Transform>())
        {
            if(item.tag =="Ground")
            {
                if (item.position.y == 0)
                {
                    list.Add(item);
                }
               
            }

        }
        if(list.Count == 0)
        {
            return;
        }
        int n = Random.Range(0, list.Count);

        GameObject waterCube = Instantiate(waterCubePre);

        waterCube.transform.SetParent(road.transform);

        // Set after parenting, so this is a world position and the cube then moves with the road.
        waterCube.transform.position = new Vector3(0, 0.3f, list[n].transform.position.z);




    }





    /// <summary>
    /// Same tile choice as addRandomWater, placing rocketPrefab at y 0.5.
    /// </summary>
    void addRandomRocket(GameObject road)
    {
        List<Transform> list = new List<Transform>();

        foreach (Transform item in road.GetComponentsInChildren<Transform>())
        {
            if (item.tag == "Ground")
            {
                if (item.position.y == 0)
                {
                    list.Add(item);
                }

            }

        }
        if (list.Count == 0)
        {
            return;
        }
        int n = Random.Range(0, list.Count);

        GameObject rocket = Instantiate(rocketPrefab);

        rocket.transform.SetParent(road.transform);

        rocket.transform.position = new Vector3(0, 0.5f, list[n].transform.position.z);




    }

    /// <summary>
    /// Same tile choice as addRandomWater, placing rainbowPrefab at y 0.5.
    /// </summary>
    void addRandomRainbow (GameObject road)
    {
        List<Transform> list = new List<Transform>();

        foreach (Transform item in road.GetComponentsInChildren<Transform>())
        {
            if (item.tag == "Ground")
            {
                if (item.position.y == 0)
                {
                    list.Add(item);
                }

            }

        }
        if (list.Count == 0)
        {
            return;
        }
        int n = Random.Range(0, list.Count);

        GameObject rainbow = Instantiate(rainbowPrefab);

        rainbow.transform.SetParent(road.transform);

        rainbow.transform.position = new Vector3(0, 0.5f, list[n].transform.position.z);

    }


    /// <summary>
    /// Spawns an unparented water cube 2 units past the given z, at y 0.3.
    /// </summary>
    void addWaterCube(float z)
    {
        GameObject go = Instantiate(waterCubePre);
        go.transform.position = new Vector3(0,0.3f,z + 2);

    }




    /// <summary>
    /// The first tap both starts the run and jumps without needing grounded; after that, gameOver
    /// and the speed power-up each stop jumps, the big countdown and the fall check.
    /// </summary>
    void Update()
    {

        if(Global.isFirst)
        {
            return;
        }

        if(!start)
        {
            if(Input.GetButtonDown("Fire1"))
            {
                start = true;
                ui.hideTapTxt();


                AudioSource.PlayClipAtPoint(jumpClip, transform.position);
                // Default ForceMode.Force, so the velocity gained is 750 times the fixed time step
                // divided by the mass.
                body.AddForce(new Vector3(0, 750, 0));
            }

            return;
        }
        if (Global.gameOver)
        {
            return;
        }

        if(Global.inSpeed)
        {
            return;
        }


        checkBigState();


        if (grounded && Input.GetButtonDown("Fire1"))
        {
            AudioSource.PlayClipAtPoint(jumpClip, transform.position);
            body.AddForce(new Vector3(0, 750, 0));
        }



        if (transform.position.y < -4)
        {
            GameOver();
        }
    }


    /// <summary>
    /// While big, counts bigTime down by frame time and shows it; once it reaches zero it restores
    /// trail width 0.05 and scale 0.3 and hides the timer.
    /// </summary>
    void checkBigState()
    {


        if (inBig)
        {

            bigTime -= Time.deltaTime;

            if (bigTime > 0)
            {

                ui.showTime(bigTime);
            }


            if (bigTime <= 0)
            {
                trail.startWidth = 0.05f;
                ui.showTimeUI(false);
                inBig = false;
                transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
            }
        }

    }
    /// <summary>
    /// Replaces only the z velocity, keeping the vertical velocity from gravity and jumps; with
    /// speed at 20 this also keeps the dash going.
    /// </summary>
    void FixedUpdate()
    {

        if(Global.isFirst)
        {
            return;
        }
        if (!start)
        {
            return;
        }
        if (Global.gameOver)
        {
            return;
        }
        newVelocity = body.velocity;
        newVelocity.z = speed;
        body.velocity = newVelocity;

    }

    /// <summary>
    /// Re-sets grounded while resting on Ground, which covers leaving one tile (which clears it)
    /// while still touching another.
    /// </summary>
    void OnCollisionStay(Collision collisionInfo)
    {

        if (Global.gameOver)
        {
            return;
        }

        if (collisionInfo.gameObject.tag == "Ground")
        {
            grounded = true;
        }
    }

    void OnCollisionEnter(Collision collisionInfo)
    {
        if (Global.gameOver)
        {
            return;
        }

        // GetComponentInParent finds the road piece owning the hit object. Example: landing on a
        // new road while big adds 3, otherwise 1; touching the same road again adds nothing.
        RoadLen roadLen = collisionInfo.gameObject.GetComponentInParent<RoadLen>();
        if (roadLen!=null && current_roadIdx != roadLen.idx )
        {
            AudioSource.PlayClipAtPoint(landClip, transform.position);
            current_roadIdx = roadLen.idx;


            int p = inBig ? 3 : 1;
            score += p;

            ui.showNum(score);

            showScoreImage(p);


        }


        if (collisionInfo.gameObject.tag == "Ground")
        {
            grounded = true;

         



        }
    }

    /// <summary>
    /// Converts the ball's world position to screen pixels so the popup appears over it.
    /// </summary>
    void showScoreImage(int n)
    {
        ui.showPop(n,Camera.main.WorldToScreenPoint(transform.position));
    }


    void OnCollisionExit(Collision collisionInfo)
    {
        if (Global.gameOver)
        {
            return;
        }

        if (collisionInfo.gameObject.tag == "Ground")
        {
            grounded = false;
        }
    }

    /// <summary>
    /// FrontBlock ends the run; Water gives 3 points, or 6 while big, and removes the pickup, with
    /// the splash destroyed after 5 seconds; Speed and Big start their power-ups and remove the
    /// pickup.
    /// </summary>
    private void OnTriggerEnter(Collider collider)
    {

        if (Global.gameOver)
        {
            return;
        }

        if (collider.tag == "FrontBlock")
        {
            GameOver();
        }
        else if (collider.tag == "Water")
        {
            int p = inBig ? 6 : 3;
            score += p;
            ui.showNum(score);

            showScoreImage(p);

            AudioSource.PlayClipAtPoint(waterClip, transform.position);
            GameObject go =  Instantiate(waterEffPre);
            go.transform.position = transform.position;

            Destroy(go,5);
            Destroy(collider.gameObject);
        }else if (collider.tag == "Speed")
        {

            setInSpeed();

            Destroy(collider.gameObject);
        }
        else if (collider.tag == "Big")
        {
            startInBig();
            Destroy(collider.gameObject);
        }
        
    }





    /// <summary>
    /// bigTime is added to, not set, so a second Big pickup while big extends the timer by 5
    /// seconds. The ball is lifted 0.35 as its scale grows from 0.3 to 1.
    /// </summary>
    void startInBig()
    {
        inBig = true;
        GameObject go = Instantiate(waterEffPre);
        go.transform.position = transform.position;
        Destroy(go, 5);

        trail.startWidth = 0.5f;
        ui.showTimeUI(true);

        bigTime += 5;

        AudioSource.PlayClipAtPoint(speedClip, transform.position);

        Vector3 pos = transform.position;
        pos.y += 0.35f;
        transform.position = pos;

        transform.localScale = new Vector3(1f, 1f, 1f);
    }


    /// <summary>
    /// Timed by a coroutine rather than bigTime, so no countdown is shown; it lifts the ball 0.5
    /// and reverts the scale after 5 seconds.
    /// </summary>
    void setInBig()
    {
        inBig = true;
        ui.showTimeUI(true);

        AudioSource.PlayClipAtPoint(speedClip, transform.position);

        Vector3 pos = transform.position;
        pos.y += 0.5f;
        transform.position = pos;

        transform.localScale = new Vector3(1f, 1f, 1f);

        StartCoroutine(startBig());

    }


    IEnumerator startBig()
    {
        yield return new WaitForSeconds(5f);
        inBig = false;
        transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);

    }

    /// <summary>
    /// Disabling the collider stops all collisions and triggers, and gravity is off with z velocity
    /// 20, so nothing can end the run; Global.inSpeed makes Update skip jumps and the big
    /// countdown.
    /// </summary>
    void setInSpeed()
    {

        AudioSource.PlayClipAtPoint(speedClip, transform.position);

        Global.inSpeed = true;

        mycollider.enabled = false;
        trail.enabled = false;

        speed = 20f;

        body.velocity = new Vector3(0, 0, speed);

        body.useGravity = false;

        Vector3 pos = transform.position;
        pos.y += 0.5f;
        transform.position = pos;

        StartCoroutine(startSuper());

    }




    /// <summary>
    /// After 5 seconds, puts the ball over a nearby tile through findSafeCube before restoring the
    /// collider, trail, gravity and speed 5.
    /// </summary>
    IEnumerator startSuper()
    {
        yield return new WaitForSeconds(5f);

        findSafeCube();

        mycollider.enabled = true;
        trail.enabled = true;

        Global.inSpeed = false;

        speed = 5f;

        body.velocity = new Vector3(0, 0, speed);

        body.useGravity = true;





    }

    /// <summary>
    /// Gathers Ground objects up to 3 units ahead in z and moves the ball to y 3 above the nearest
    /// one. Example: ball at z 50, tiles at 51, 52.2 and 54 gives 51 and 52.2, and the ball moves
    /// to z 51.
    /// </summary>
    void findSafeCube()
    {
        List<GameObject> goList = new List<GameObject>();
        GameObject[] gos = GameObject.FindGameObjectsWithTag("Ground");
        foreach (GameObject item in gos)
        {
            if(item.transform.position.z > transform.position.z)
            {
                if(item.transform.position.z - transform.position.z <= 3)
                {
                    goList.Add(item);
                }
                
            }
        }
        goList.Sort((t1, t2) => t2.transform.position.y.CompareTo(t1.transform.position.y));

        // This sort is by z, so index 0 is the tile with the smallest z.
        goList.Sort((t1, t2) => t1.transform.position.z.CompareTo(t2.transform.position.z));

        // With no tile within 3 units ahead, the ball stays where it is.
        if(goList.Count >0)
        {
            GameObject first = goList[0];
            GameObject last = goList[goList.Count - 1];
            print(first.transform.position.z + ":--------safe--z-----------:" + last.transform.position.z);
            print(first.transform.position.y + ":--------safe-------------:" + last.transform.position.y);
            Vector3 pos = first.transform.position;
            pos.y = 3;

            transform.position = pos;


        }



    }
    /// <summary>
    /// Advances headIdx by one, stopping at matList.Length; Start turns that top value into a
    /// random skin.
    /// </summary>
    void openNewPlayer()
    {
        int headIdx = PlayerPrefs.GetInt("headIdx");

        if (headIdx < matList.Length)
        {
            headIdx++;
            PlayerPrefs.SetInt("headIdx", headIdx);
        }

    }

    /// <summary>
    /// Sets x to 0.5 with a small sideways push and shakes the camera for 0.3 seconds via DOTween.
    /// Counting from 0, deaths take deadNum to 1, 2, 3 (unlock), then 4 resets it to 0, so the 3rd,
    /// 7th and 11th deaths unlock a skin. The score is saved before the unlock.
    /// </summary>
    void GameOver()
    {
        body.AddForce(new Vector3(10,0,0));
        Vector3 nPos = transform.position;
        nPos.x = 0.5f;
        transform.position = nPos;

        Global.gameOver = true;

        Camera.main.DOShakePosition(0.3f, 1, 1, 90);

        AudioSource.PlayClipAtPoint(zjClip, transform.position);
        Global.deadNum++;

        if(Global.deadNum > 3)
        {
            Global.deadNum = 0;
        }

        saveScore();

        if (Global.deadNum == 3)
        {
            openNewPlayer();

        }







        StartCoroutine(showOverUI());




    }

    /// <summary>
    /// A missing bestScore key reads as 0, so any positive first score is stored; Global.score is
    /// set in every case.
    /// </summary>
    void saveScore()
    {
        int bestScore = PlayerPrefs.GetInt("bestScore");

        if(score > bestScore)
        {
            PlayerPrefs.SetInt("bestScore", score);
        }
        Global.score = score;

        
    }

    /// <summary>
    /// Only logs the flag it receives.
    /// </summary>
    void upOver(bool success)
    {
        Debug.Log("---up:" + success);
    }






    /// <summary>
    /// The death sound and end screen come 0.5 seconds after the hit sound.
    /// </summary>
    IEnumerator showOverUI()
    {
        yield return new WaitForSeconds(0.5f);
        AudioSource.PlayClipAtPoint(deadClip, transform.position);
        ui.showOverUI();


    }

}
