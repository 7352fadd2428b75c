/*
 * Trigger volume that tracks the qualifying colliders inside it and how long it has held at least
 * one of them. The timer is -1 while the volume is empty, restarts at 0 when the first collider
 * enters, and counts up each frame until just past minDurationTime; the parent StopStage reads it.
 * When the last collider leaves, the volume clears its state and tells the parent stage to drop
 * any win.
 */
using UnityEngine;
using System.Collections.Generic;
public class StopCube : MonoBehaviour
{

	public float time; 
    public float minDurationTime = 1f;
    public int targetLayer;
    public StopStage parentStopState;

    public GameObject hitObject;
    public Collider lastCollider;

    public List<Collider> triggerInColliderList = new List<Collider>(); 

    void Start()
    {
        time = -1;
    }

    // Update is called once per frame
    void Update()
    {
        if (time >= 0 && time <= minDurationTime)
        {
            time += Time.deltaTime;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (TriggerComdition(other))
        {
            // Only the first collider in resets the timer, so a car whose several colliders enter
            // one after another is timed from its first contact.
            if (triggerInColliderList.Count == 0)
            {
                time = 0;
            }
            hitObject = other.attachedRigidbody.gameObject;
            lastCollider = other;
            if (!triggerInColliderList.Contains(other))//if not added
            {
                triggerInColliderList.Add(other);//add
            }
        }
    }
    void OnTriggerExit(Collider other)
    {

        if (TriggerComdition(other))
        {
            
            if (triggerInColliderList.Contains(other))
            {
                triggerInColliderList.Remove(other);
            }
            if (triggerInColliderList.Count == 0)
            {
                time = -1;
                lastCollider = null;
                hitObject = null;
                parentStopState.SetExit();
            }
      
        }
        
       
    }

    /// <summary>
    /// 停车检测触发条件
    /// </summary>
    /// <returns></returns>
    private bool TriggerComdition(Collider other)
    {
        if (other.attachedRigidbody == null)
            return false;
        if (other.attachedRigidbody.gameObject.layer != targetLayer)
            return false;
        // Parking-slot stages accept only the rigidbody of the stage's target car; other stage
        // types accept any rigidbody on the target layer.
        if (parentStopState.parkingStopStageType == ParkingTargetType.ParkingSlot && other.attachedRigidbody == parentStopState.carTarget.rigidbody ||
            parentStopState.parkingStopStageType != ParkingTargetType.ParkingSlot)
        {
            return true;
        }
        return false;//沾到人不触发
    }

}
