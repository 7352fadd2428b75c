/*
 * Common base for hydraulic joints: it holds the shared motion state, the axis flags, a finish
 * callback and the choice of update loop. Init, BeginAction, EndAction and FreshItem are left to
 * each joint type.
 */
using UnityEngine;
using DG.Tweening;
using System;

public   abstract class JointItem : MonoBehaviour {
	//运动最长时间
	public float	actionTargetTime;
	//运动方向
	public int	actionDirection;
	//目前运动到的数值
	public Vector3 actionCurrentValue;
	//运动范围值
	public Vector2	actionLimit;
	//运动轴
	public bool	xAxis;
	public bool	yAxis;
	public bool	zAxis;
	
	//运动结束的回调
	public Action<GameObject> endActionCallBack;
	
	/// <summary>
	/// Joints step in FixedUpdate unless this is set otherwise.
	/// </summary>
	public UpdateType updateType=UpdateType.Fixed; 
	public   abstract void Init();
	public abstract void BeginAction(int direction,Action<GameObject> callBack);
	public abstract void EndAction();
	public abstract void FreshItem();
}
