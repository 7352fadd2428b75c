/*
 * Drives one hydraulic joint in one of two ways. Without a rotation target it slides a support
 * root along one axis within actionLimit; with one, it re-aims the root and target pair whenever
 * that rotation's value changes. BeginAction derives the speed from the range and time, stores the
 * callback and starts each sub joint with the same direction. Each step moves the root until a
 * limit is hit, and EndAction then reports this joint finished to FinishItem, which fires the
 * callback once every sub joint and this joint have reported.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;

public class HydraulicItem : JointItem
{
	public Transform	itemSupportRoot;
	public Transform	itemSupportTarget;
	public RotationItem	itemSupportRotationTarget;
	public float itemSupportRotationTargetCurrentValue;

	public float  actionSpeed;

	public bool		rotationAdjust;
	public float	rotationAdjustValue;

	public List<JointItemConfigure> subJointItem;
	public JointItem[]	connectedItems;

	public List<GameObject>	subJointItemFinishGameObject = new List<GameObject>();
	/// <summary>
	/// Editor defaults: the root is this transform, and the target is a sibling whose name has Root
	/// replaced by Target.
	/// </summary>
	private void Reset()
	{
		itemSupportRoot	= transform;
		if(transform.parent!=null)
		{
			itemSupportTarget	= transform.parent.Find(name.Replace("Root","Target"));
		}
	}
	//初始化
	void Start ()
	{

	}
	//主轴
	void Update () 
	{
		// Only the loop that matches updateType runs, so the joint moves once per frame or once
		// per physics step, never both.
		if(updateType==UpdateType.Normal)
		{
			if (itemSupportRotationTarget!=null) {
				FreshItem();
			} else {
				StepAction(actionDirection);
			}
		}
	}

	void FixedUpdate()
	{
		if(updateType==UpdateType.Fixed)
		{
			if (itemSupportRotationTarget!=null) {
				FreshItem();
			} else {
				StepActionFixed(actionDirection);
			}
		}
	}

	public override void FreshItem()
	{
		if(itemSupportRotationTarget==null)
		{
			return;
		}

		// The re-aim runs only when the rotation value has changed since the last pass, so
		// connected items are not refreshed every frame.
		if(itemSupportRotationTargetCurrentValue!=itemSupportRotationTarget.GetCurrentValue())
		{
			// Only the first set axis is used, in the order x, y, z; that axis of both transforms
			// is pointed along the root-to-target line and flipped when actionDirection is
			// negative.
			if(xAxis)
			{
				itemSupportTarget.right=(itemSupportTarget.position-itemSupportRoot.position)*actionDirection;
				itemSupportRoot.right	= itemSupportTarget.right;
				if(rotationAdjust)
				{

					itemSupportTarget.Rotate(Vector3.right*rotationAdjustValue,Space.Self);
					itemSupportRoot.Rotate(Vector3.right*rotationAdjustValue,Space.Self);
				}
			}else if(yAxis)
			{
				itemSupportTarget.up=(itemSupportTarget.position-itemSupportRoot.position)*actionDirection;
				itemSupportRoot.up	= itemSupportTarget.up;

				if(rotationAdjust)
				{
					
					itemSupportTarget.Rotate(Vector3.up*rotationAdjustValue,Space.Self);
					itemSupportRoot.Rotate(Vector3.up*rotationAdjustValue,Space.Self);
				}
			}else if(zAxis)
			{
				itemSupportTarget.forward=(itemSupportTarget.position-itemSupportRoot.position)*actionDirection;
				itemSupportRoot.forward	= itemSupportTarget.forward;

				if(rotationAdjust)
				{

					itemSupportTarget.Rotate(Vector3.forward*rotationAdjustValue,Space.Self);
					itemSupportRoot.Rotate(Vector3.forward*rotationAdjustValue,Space.Self);
				}
			}

			itemSupportRotationTargetCurrentValue	= itemSupportRotationTarget.GetCurrentValue();

			for(int i=0;i<connectedItems.Length;i++)
			{
				connectedItems[i].FreshItem();
			}
		}
	}


	//向目的状态的进行规定值变化
	public void StepActionFixed(int action)
	{
		// While the game is paused or over, the joint stays where it is.
		if(GameData.isStop||GameData.isGameOver)
		{
			return;
		}

		// A direction of 0, which EndAction sets, stops stepping.
		if(action!=0)
		{
			if(xAxis)
			{
				// With speed 0.5, action 1 and a 0.02 s step, x grows by 0.01 and is then clamped
				// to the limit range.
				actionCurrentValue.x+=actionSpeed*action*Time.fixedDeltaTime;
				actionCurrentValue.x=Mathf.Clamp(actionCurrentValue.x,actionLimit.x,actionLimit.y);
				if(CheckEndActionFlag(actionCurrentValue.x))
				{
					EndAction();
				}
			}else if(yAxis)
			{
				actionCurrentValue.y+=actionSpeed*action*Time.fixedDeltaTime;
				actionCurrentValue.y=Mathf.Clamp(actionCurrentValue.y,actionLimit.x,actionLimit.y);
				if(CheckEndActionFlag(actionCurrentValue.y))
				{
					EndAction();
				}
			}else if(zAxis)
			{
				actionCurrentValue.z+=actionSpeed*action*Time.fixedDeltaTime;
				actionCurrentValue.z=Mathf.Clamp(actionCurrentValue.z,actionLimit.x,actionLimit.y);
				if(CheckEndActionFlag(actionCurrentValue.z))
				{
					EndAction();
				}
			}
			
			// The other axes of the local position come from actionCurrentValue, which Init copied
			// from the root.
			itemSupportRoot.localPosition=actionCurrentValue;
		}
	}
	public void StepAction(int action)
	{
		if(GameData.isStop||GameData.isGameOver)
		{
			return;
		}

		if(action!=0)
		{
			if(xAxis)
			{
				actionCurrentValue.x+=actionSpeed*action*Time.deltaTime;
				actionCurrentValue.x=Mathf.Clamp(actionCurrentValue.x,actionLimit.x,actionLimit.y);
				if(CheckEndActionFlag(actionCurrentValue.x))
				{
					EndAction();
				}
			}else if(yAxis)
			{
				actionCurrentValue.y+=actionSpeed*action*Time.deltaTime;
				actionCurrentValue.y=Mathf.Clamp(actionCurrentValue.y,actionLimit.x,actionLimit.y);
				if(CheckEndActionFlag(actionCurrentValue.y))
				{
					EndAction();
				}
			}else if(zAxis)
			{
				actionCurrentValue.z+=actionSpeed*action*Time.deltaTime;
				actionCurrentValue.z=Mathf.Clamp(actionCurrentValue.z,actionLimit.x,actionLimit.y);
				if(CheckEndActionFlag(actionCurrentValue.z))
				{
					EndAction();
				}
			}

			itemSupportRoot.localPosition=actionCurrentValue;
		}


	}

	//初始化数据
	public override void Init()
	{
		// Init must run before stepping, so the moving axis starts from the root's current
		// position.
		actionCurrentValue=itemSupportRoot.localPosition;
		if(itemSupportRotationTarget!=null)
		{
			FreshItem();
		}
	}

	//开始运动
	public override void BeginAction(int targetDirect,Action<GameObject> callBack=null)
	{
		if(actionTargetTime!=0.0f)
		{
			// A range of 0 to 2 over 4 seconds gives 0.5 units per second; a time of zero keeps
			// the existing speed.
			actionSpeed	= (actionLimit.y-actionLimit.x)/actionTargetTime;
		}
		endActionCallBack=callBack;
		if(itemSupportRotationTarget==null)
		{
			actionDirection=targetDirect;
			// Clearing first lets a new action count its finishes afresh, since each sub joint
			// reports to FinishItem.
			subJointItemFinishGameObject.Clear();
			for(int i=0;i<subJointItem.Count;i++)
			{
				subJointItem[i].BeginAction(FinishItem,actionDirection);
			}
		}
	}
	
	
	//结束运动
	public override void EndAction()
	{
		
		
		if(itemSupportRotationTarget==null)
		{
			actionDirection=0;
			FinishItem(gameObject);
		}
	}

	public bool CheckEndActionFlag(float value)
	{
		// Returns true at either end of the range, which the clamp guarantees once the joint
		// reaches it.
		return value<=actionLimit.x||value>=actionLimit.y;
	}

	public void FinishItem(GameObject item)
	{
		subJointItemFinishGameObject.Add(item);
		// The callback needs one report per sub joint plus one for this joint, so two sub joints
		// fire it on the third report. Repeat reports from the same object count again, and every
		// report past that point fires it again.
		if(subJointItemFinishGameObject.Count>=subJointItem.Count+1)
		{
			if(endActionCallBack!=null)
			{
				endActionCallBack(gameObject);
			}
		}
	}
}
