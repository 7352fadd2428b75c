/*
 * Loops root back and forth forever in local space toward tweenOffset with a chosen ease, starting
 * from initOffset. Update compares easeType with the last applied ease and, on a change, kills
 * root's tweens and restarts the loop so the new ease takes effect. The context-menu methods copy
 * the two endpoints from root's current local position or apply them to it in the editor.
 */
using UnityEngine;
using DG.Tweening;

public class ConnectArrow : MonoBehaviour {

    public Transform root;
    public float tweenTime;
    public Vector3 tweenOffset;
    public Vector3 initOffset;
    public Ease easeType = Ease.OutBack;
    [HideInInspector]
    public Ease oldEaseType = Ease.OutBack;
    void Start()
    {
        
	}
	void Update () {
        if (oldEaseType != easeType)
        {
            EndTweenConnectArrow();
        }
            
	}

    #region PublicMendod
    public void TweenConnectArrow()
    {
        // Snapping back to initOffset first makes each restart begin from the same point instead
        // of wherever a killed tween left root.
        SetInitLocalPosition();
        root.DOLocalMove(tweenOffset, tweenTime).SetLoops(-1, LoopType.Yoyo)
            .SetEase(easeType);
    }
    public void EndTweenConnectArrow()
    {
        // Kills the tweens whose target is root, which includes the loop DOLocalMove started.
        DOTween.Kill(root);
        // Recording the applied ease before restarting stops Update from restarting again on the
        // next frame.
        oldEaseType = easeType;
        TweenConnectArrow();
    }
  #endregion

      #region EditMethod
    #region LocalPosition

    [ContextMenu("GetInitLocalPosition")]
    public void GetInitLocalPosition()
    {
        initOffset = root.localPosition;
    }
    [ContextMenu("SetInitLocalPosition")]
    public void SetInitLocalPosition()
    {
        root.localPosition= initOffset;
    }
    [ContextMenu("GetTargetLocalPositon")]
    public void GetTargetLocalPositon()
    {
        tweenOffset = root.localPosition;
    }
    [ContextMenu("SetTargetLocalPositon")]
    public void SetTargetLocalPositon()
    {
        root.localPosition = tweenOffset;   
    }
    #endregion
    #endregion
}
