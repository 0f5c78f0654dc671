/*
 * Plays four yoyo loops of one sequence: a rise while rotating, then a squash in y, plus a
 * relative x move of 4 spanning both steps from time 0.
 */
using UnityEngine;
using DG.Tweening;

public class Sequences:MonoBehaviour
{
    public Transform target;



    private void Start()
    {
        Sequence q = DOTween.Sequence();

        q.Append(target.DOMoveY(2, 1));

        //加入，与前一步一起播放
        q.Join(target.DORotate(new Vector3(0, 135, 0), 1));

        q.Append(target.DOScaleY(0.2f, 1));

        //插入，在某个时间插入动画
        q.Insert(0, target.DOMoveX(4, q.Duration()).SetRelative());

        q.SetLoops(4, LoopType.Yoyo);


    }


}
