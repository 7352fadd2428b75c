/*
 * Stretches and aims a line part so it spans from its root to a connection point, refreshing on a
 * timer in the loop that updateType selects.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class LineItem : JointItem
{
	public Transform	itemRoot;
	public Transform	targetConnect;


	public float unitLenght;
	public float freshLeftTime;

	public RotationItem targetRotationItem;
	private void Reset()
	{
		itemRoot	= transform;
	}

	//自身的初始化
	void Start ()
	{
		freshLeftTime=0.0f;
	}
	
	void Update () 
	{
		if(updateType==UpdateType.Normal)
		{
			freshLeftTime-=Time.deltaTime;
			if(freshLeftTime<0)
			{
				// The next refresh comes after actionTargetTime seconds; with 0 it refreshes every
				// tick.
				freshLeftTime=actionTargetTime;
				FreshItem();
			}
		}
	}

	void FixedUpdate()
	{
		if(updateType==UpdateType.Fixed)
		{
			freshLeftTime-=Time.fixedDeltaTime;
			if(freshLeftTime<0)
			{
				freshLeftTime=actionTargetTime;
				FreshItem();
			}
		}
	}

	public override void FreshItem()
	{
		// Refreshes every time when no rotation item is linked; otherwise it refreshes only while
		// that item is moving.
		if(targetRotationItem==null||(targetRotationItem!=null&&targetRotationItem.actionDirection!=0))
		{
			if(xAxis)
			{
				// The scale on the chosen axis is distance over unit length, so parts 3 apart with
				// unitLenght 1.5 get 2; the other axes keep the scale that Init copied.
				actionCurrentValue.x=(targetConnect.position-itemRoot.position).magnitude/unitLenght;
				itemRoot.right=(targetConnect.position-itemRoot.position)*actionDirection;
			}else if(yAxis)
			{
				actionCurrentValue.y=(targetConnect.position-itemRoot.position).magnitude/unitLenght;
				itemRoot.up=(targetConnect.position-itemRoot.position)*actionDirection;
			}else if(zAxis)
			{
				actionCurrentValue.z=(targetConnect.position-itemRoot.position).magnitude/unitLenght;
				itemRoot.forward=(targetConnect.position-itemRoot.position)*actionDirection;
			}
			
			itemRoot.localScale=actionCurrentValue;
			
		}
	}

	//初始化数据
	public override void Init()
	{
		actionCurrentValue=itemRoot.localScale;
	}

	//开始运动
	public override void BeginAction(int direction,Action<GameObject> callBack)
	{

	}


	//结束运动
	public override void EndAction()
	{

	}
}
