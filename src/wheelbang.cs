/*
 * Makes a wheel mesh follow its WheelCollider. Each frame it places the mesh on the ground found
 * by a downward raycast, or at full suspension drop when the wheel is airborne. It turns the mesh
 * by the steer angle plus a spin built from the collider's rpm. An airborne wheel above a trigger
 * whose name contains Death sets GameData.isGameOver.
 */
using UnityEngine;


public class wheelbang : MonoBehaviour {

	// Use this for initialization

    public Vector3 targetRotationDirection = Vector3.right;
    public Vector3 targetAngleDirection = Vector3.up;
    public Vector3 targetAdjustEulerAngles = Vector3.zero;
    /// <summary>
    /// 车轮旋转值,参考用
    /// </summary>
    float rotationValue;

    public Vector3 targetRotationValue;


    public WheelCollider CorrespondingCollider;
    public float rotationAdjustSpeed;

    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        RaycastHit hit;
        Vector3 attachCenterPosition = CorrespondingCollider.transform.TransformPoint(CorrespondingCollider.center);

        if (Physics.Raycast(attachCenterPosition, -CorrespondingCollider.transform.up, out hit, CorrespondingCollider.suspensionDistance + CorrespondingCollider.radius) && !hit.collider.isTrigger)
        {
            transform.position = hit.point + (CorrespondingCollider.transform.up * CorrespondingCollider.radius);
        }
        else
        {
            transform.position = attachCenterPosition - (CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance);
            if (!GameData.isGameOver)
            {
                if (Physics.Raycast(attachCenterPosition, -CorrespondingCollider.transform.up, out hit, 20f) &&
                    hit.collider != null && hit.collider.isTrigger && hit.collider.name.Contains("Death"))
                {
                    GameData.isGameOver = true;
                }
            }
        }

        targetRotationValue = Vector3.zero;
        targetRotationValue += targetRotationDirection * rotationValue;
        targetRotationValue += targetAngleDirection * CorrespondingCollider.steerAngle;


        // Spin and steer are applied in the collider's frame, so the mesh follows the car body's
        // orientation.
        transform.rotation = CorrespondingCollider.transform.rotation * Quaternion.Euler(targetRotationValue);

        // Multiplying rpm by 6 turns revolutions per minute into degrees per second (360 / 60);
        // for example, 100 rpm spins 600 degrees per second, plus rotationAdjustSpeed.
        rotationValue += (CorrespondingCollider.rpm * 6f + rotationAdjustSpeed) * Time.deltaTime;
        
	}
    [ContextMenu("AligningWheelColliderToWheelBang")]
    public void AligningWheelColliderToWheelBang()
    {
        if (CorrespondingCollider != null)
        {
            CorrespondingCollider.transform.position = transform.position;
        }
    }

    /// <summary>
    /// 距离/时间
    /// </summary>
    /// <param name="distance"></param>
    /// <param name="time"></param>
    public void AdjustRotation(float distance, float time)
    {
        // Distance over circumference gives revolutions, times 360 gives degrees, and over time
        // gives degrees per second; radius 0.5, distance 6.28 and time 2 give 2 turns, or 360
        // degrees per second.
        AdjustRotation((distance / (2f * Mathf.PI * CorrespondingCollider.radius) * 360f) / time);
    }

    public void AdjustRotation(float adjustSpeed)
    {
        rotationAdjustSpeed = adjustSpeed;
    }
}
