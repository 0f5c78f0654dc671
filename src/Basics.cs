/*
 * Starts two identical endless yoyo tweens: cubeA through the DOMove shortcut and cubeB through a
 * generic DOTween.To getter/setter, each moving (-2,2,0) relative over one second.
 */
using UnityEngine;
using DG.Tweening;

public class Basics:MonoBehaviour
{
    public Transform cubeA;
    public Transform cubeB;


    void Start()
    {
        //把DOTween 的日志去掉
        DOTween.Init(false,true,LogBehaviour.ErrorsOnly);

        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);

        //---------自定义DOTween动画-------
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);

    }
}
