/*
 * Follows the target only along z, keeping the z gap measured at Start; x and y stay fixed, and
 * following stops at game over.
 */
using UnityEngine;

public class FollowTarget:MonoBehaviour
{
    public Transform target;
    float dis;
    void Start()
    {
        dis = transform.position.z - target.position.z;
    }

    void Update()
    {
        if(Global.gameOver)
        {
            return;
        }
        transform.position = new Vector3(transform.position.x, transform.position.y, target.position.z + dis);
    }
}
