/*
 * Builds one DOTween sequence that raises, turns, squashes and shifts target, played four times as
 * a yoyo.
 */
using UnityEngine; 
using DG.Tweening;
public class Sequences : MonoBehaviour 
{ 
  public Transform target; 
  void Start() 
  { 
   Sequence mySequence = DOTween.Sequence(); 
   //把一组动画加入到一个序列中 
   mySequence.Append(target.DOMoveY(2, 1));//把动画1加入序列 
    mySequence.Join(target.DORotate(new Vector3(0, 135, 0), 1)); 
    mySequence.Append(target.DOScaleY(0.2f, 1));//向序列中添加动画2 
    // Read after both Appends, Duration() is 2 seconds here, so the x move spans the whole
    // sequence.
    mySequence.Insert(0, target.DOMoveX(4, mySequence.Duration()).SetRelative());//spot DOMoveX at 0 seconds into the sequence
    mySequence.SetLoops(4, LoopType.Yoyo); 
   }

} 
