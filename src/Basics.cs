/*
 * Starts two endless one-second yoyo tweens to (-2, 2, 0) relative to each cube's start. One uses
 * the DOMove shortcut and one uses the generic DOTween.To getter/setter form.
 */
using UnityEngine;
using DG.Tweening; 

public class Basics : MonoBehaviour
{
    public Transform cubeA;
    public Transform cubeB;
	void Start () {
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        Tweener tweener;

        tweener = cubeA.DOMove(new Vector3(-2, 2, 0), 1)
                     .SetLoops(-1, LoopType.Yoyo).SetRelative();//the key method

        tweener = DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1)
                    .SetLoops(-1, LoopType.Yoyo).SetRelative();//to achieve the same effect
	}

}
