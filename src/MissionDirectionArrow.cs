/*
 * Points a guide toward the nearest incomplete StopStage. FreshDirection picks the target by
 * horizontal distance from the car, then either hands it to the task arrow list or turns this
 * arrow's root within its own plane. Show refreshes before activating, and Hide also hides the
 * arrow list.
 */
using UnityEngine;

public class MissionDirectionArrow : MonoBehaviour {
	public Transform 	root;

	public Transform carTargetTransform;
	public StopStage[]	missionList;

	public StopStage	currentTargetMission;

	public float currentCarTargetDistance;
	public float	currentCloseDistance;
	public Vector3	currentDistanceVector;

	public float	changeTargetMinOffset=0.01f;

	public bool inHideState;

	public bool xAxis;
	public bool yAxis;
	public bool zAxis;

	public bool reverser;

	public Vector3 currentLocalRotation;

	public float angle;

	public TaskArrowListControl taskArrowListControl;


	public bool showInCarPosition;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void FreshDirection()
	{

		currentCarTargetDistance	= float.MaxValue;
		currentCloseDistance		= float.MaxValue;
		currentTargetMission		= null;
		for (int i = 0; i < missionList.Length; i++) {
			if(missionList[i].ISComplete)
			{
				continue;
			}
			
			currentDistanceVector = (carTargetTransform.position-missionList[i].transform.position);
			currentDistanceVector.y =0;
			currentCarTargetDistance = currentDistanceVector .magnitude;
			// A later mission must be closer by at least changeTargetMinOffset to take over; with
			// distances 5.000 then 4.995 and an offset of 0.01, the first mission stays.
			if(currentCarTargetDistance <=currentCloseDistance-changeTargetMinOffset)
			{
				currentCloseDistance	= currentCarTargetDistance;
				currentTargetMission	= missionList[i];
			}
		}

		if(currentTargetMission!=null)
		{

			if(showInCarPosition)
			{
				taskArrowListControl.SetTargetDirection(currentTargetMission.transform);
			}else
			{
				// The car-local forward offset becomes the arrow's up axis, so a target straight
				// ahead leaves the arrow pointing up.
				currentDistanceVector	= carTargetTransform.InverseTransformPoint(currentTargetMission.transform.position);
				taskArrowListControl.Hide();
				currentDistanceVector.y=		currentDistanceVector.z;
				currentDistanceVector.z=		0;
				
				if(reverser)
				{
					currentDistanceVector*=		-1;
				}
				
				root.localRotation		= Quaternion.FromToRotation(Vector3.up,currentDistanceVector);
				
				// Only the z angle is kept; x and y come from currentLocalRotation.
				currentLocalRotation.z				= root.localRotation.eulerAngles.z;
				root.localRotation		= Quaternion.Euler(currentLocalRotation);
			}
			




		}
	}

	public void Hide()
	{
		if(inHideState)
		{
			return;
		}

		taskArrowListControl.Hide();

		gameObject.SetActive(false);
	}
	public void Show()
	{
		FreshDirection();
		inHideState	= false;

		// In car-position mode the object's active state is left as it is, and only the arrow list
		// is updated by FreshDirection.
		if(showInCarPosition)
		{
			return;
		}else
		{
			gameObject.SetActive(true);
		}
	}

}
