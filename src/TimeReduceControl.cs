/*
 * Floating text effect. ShowTimeReduce spawns the prefab, and the prefab's Start moves it under
 * GameMain's instance at the local origin. It then fades the text to clear while sliding to
 * targetLocalPosition over animationTime, and destroys itself when the fade ends.
 */
using UnityEngine;
using DG.Tweening;
public class TimeReduceControl : MonoBehaviour
{
    public tk2dTextMesh text;

    public Vector3 targetLocalPosition;
    public float animationTime = 1;


	// Use this for initialization
	void Start () {
        ShowTween();
	}

    private void ShowTween()
    {
        transform.parent = GameMain.GetInstance().transform;
        transform.localPosition = Vector3.zero;
        DOTween.To(() => text.color, x => text.color = x, Color.clear, animationTime).OnComplete(EndShow).SetUpdate(UpdateType.Normal);
        transform.DOLocalMove(targetLocalPosition, animationTime);
    }

    public void EndShow()
    {
        Destroy(gameObject);
    }
    public static void  ShowTimeReduce()
    {
        Instantiate(Resources.Load("Prefab/TimeReduce"));
    }

    public static void InitResources()
    {
        Resources.Load("Prefab/TimeReduce");
    }
}
