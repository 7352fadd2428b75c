/*
 * Points a task arrow at the nearest uncleared trashcan, measured from currentTransform, or at the
 * trash-factory parking stage once none remain. FreshDirection picks the target and
 * SetTargetDirection turns the arrow's forward toward it. Show refreshes the direction before
 * activating the object. The arrow can also snap to stored local position and scale presets,
 * recorded from its current pose through context-menu entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskArrowListControl : MonoBehaviour {

    public TaskArrowControl taskArrowControls;
    public bool ignoreHeigh = true;
    public float changeTargetMinOffset = 0.01f;

    [HideInInspector]public Vector3 currentDistanceVector;
    public Transform currentTransform;
    [HideInInspector]public List<Vector3> positionList;
    [HideInInspector]public List<Vector3> scaleList;
    [HideInInspector]public bool inHideState;
    [HideInInspector]public int currentPositionIndex;
    [SetProperty]public TrashcanControl[] trashcans;
    public StopStage[] missionList;
    public StopStage trashFactoryParkingStage;

    public Transform currentTargetTransform;
    public float currentCarTargetDistance;
    public float currentCloseDistance;

	void Start () {
	
	}
    public void FreshDirection()
    {
        currentCarTargetDistance = float.MaxValue;
        currentCloseDistance = float.MaxValue;
        currentTargetTransform = null;

        for (int i = 0; i < trashcans.Length; i++)
        {
            if (trashcans[i].HasClear)
            {
                continue;
            }
            currentDistanceVector = currentTransform.position - trashcans[i].arrowPosition.position;
            // Height is dropped so only ground-plane distance counts.
            currentDistanceVector.y = 0;
            currentCarTargetDistance = currentDistanceVector.magnitude;
            // A later trashcan must be closer by at least changeTargetMinOffset to replace the
            // pick, e.g. 5.000 then 4.995 keeps the first. The first uncleared can always passes,
            // since MaxValue minus 0.01 is still MaxValue in float.
            if (currentCarTargetDistance <= currentCloseDistance - changeTargetMinOffset)
            {
                currentCloseDistance = currentCarTargetDistance;
                // The arrow aims at the trashcan's own transform, although distance was measured
                // to its arrowPosition.
                currentTargetTransform = trashcans[i].transform;
            }
        }

        if (currentTargetTransform == null && trashFactoryParkingStage != null)
        {
            currentTargetTransform = trashFactoryParkingStage.transform;
        }

        if (currentTargetTransform != null)
        {
            SetTargetDirection(currentTargetTransform);
        }
       

    }

    public void SetTargetDirection(Transform taskTransform)
    {
        currentDistanceVector = taskTransform.position - currentTransform.position;
        if (ignoreHeigh)
        { currentDistanceVector.y = 0;
        }
        taskArrowControls.transform.forward = currentDistanceVector.normalized;
    }
    public void SetPosition(int positionIndex)
    {
        // Out-of-range indices land on the first or last preset. scaleList is read at the same
        // index, so it needs at least as many entries as positionList, which must not be empty.
        currentPositionIndex = Mathf.Clamp(positionIndex,0,positionList.Count-1);
        taskArrowControls.transform.localPosition = positionList[currentPositionIndex];
        taskArrowControls.transform.localScale  = scaleList[currentPositionIndex];
    }
    [ContextMenu("Add Current Position To List")]
    public void AddCurrentPosition()
    {
        positionList.Add(taskArrowControls.transform.localPosition);
    }
    [ContextMenu("Add Current Scale To List")]
    public void AddCurrentScale()
    {
        scaleList.Add(taskArrowControls.transform.localScale);
    }
    
    [ContextMenu("Next Position ")]
    public void NextPosition()
    {
        // Wraps to 0 after the last preset, e.g. from 2 of 3 back to 0.
        SetPosition((currentPositionIndex + 1) % positionList.Count);
    }

    public void Hide()
    {
        if(inHideState)
        {
            return;
        }
        gameObject.SetActive(false);
    }
    public void Show()
    {
        FreshDirection();
        inHideState = false;
        gameObject.SetActive(true);
    }
}
