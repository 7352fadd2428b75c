/*
 * Holds one sub joint's range, direction and duration, and starts that joint with them.
 */
using UnityEngine;
using System;

[System.Serializable]
public class JointItemConfigure {
	public JointItem	item;
	public Vector2		targetLimit;
	public int			targetDirection=1;
	public float		targetTime=1;

	public void BeginAction(Action<GameObject> callBack,int parentDirection=0)
	{
		item.actionLimit		= targetLimit;
		item.actionTargetTime	= targetTime;
		if(parentDirection==0)
		{
			// A parent direction of 0 counts as 1, so the result is targetDirection times the
			// parent's sign; -1 under a parent of -1 gives 1.
			parentDirection=1;
		}
		item.BeginAction(targetDirection*parentDirection,callBack);
	}
}
