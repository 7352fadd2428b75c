/*
 * Keeps a camera rig behind a target. Each physics step it eases a yaw offset toward
 * targetRotation and places the rig distance units behind the target's forward, turned by that
 * offset. It eases the rig's height toward the target's height plus height and aims it at the
 * target. When cameraTransform is set, a linecast from the target toward that spot pulls the
 * camera in front of blocking colliders. InitPosition places the rig at once without easing, and
 * SetRotation or SetTargetRotation change the yaw offset instantly or gradually.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{

	public Camera			followCamera;
	public Transform		target;
	/// <summary>
	/// Yaw offset in degrees added to the target's heading; FixedUpdate eases it toward
	/// targetRotation.
	/// </summary>
	public float			rotation =0;
	public float			targetRotation = 0;
	public float			tempRotation = 0;
	public float			distance = 10.0f;	
	public float			height = 5.0f;	
	public float			heightDamping = 2.0f;
	public float			targetRotationDamping = 3.0f;
	public float			rotationDamping = 3.0f;
	public float			minDistance = 2f;
	public float			lerpTime = 1f;
	public float			wantedRotationAngle;
	public float			wantedHeight ;
	public float			currentRotationAngle;
	public float            currentHeight;
	public float 			distanDamping;
	public int				cameraType = 0;
	public Transform 		scamera;
	public float 			rotateAngle = 0f;
	
	private Transform savetarget;

	public LayerMask        ignoreLayer;
	public float            currentDistance = 0;
	public float            hitAdjustOffset;
	
	public Transform cameraTransform; 
	
	void Start () 
	{
	}

	/// <summary>
	/// Places the rig at its resting spot in one step with no damping, so the rig does not glide in
	/// from its old place when called right after target is assigned.
	/// </summary>
	public void InitPosition()
	{
        if (target == null)
            return;
        
        wantedRotationAngle = target.eulerAngles.y+rotation;
		wantedHeight = target.position.y + height;
		
		currentRotationAngle = transform.eulerAngles.y;
		currentHeight = transform.position.y;
		
		currentRotationAngle = wantedRotationAngle;
		currentHeight = wantedHeight;
		
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle ,0);

		transform.position = target.position;
		// Example: target at the origin facing +z, rotation 90 and distance 10. AngleAxis turns
		// forward to +x, so the rig sits at x = -10 before its height is set.
		transform.position -= Quaternion.AngleAxis(rotation,Vector3.up)* target.forward * distance;
		
		transform.position = new Vector3(transform.position.x , currentHeight, transform.position.z);	
			
		transform.LookAt(target);
	}

    public void SetTargetRotation(float targetValue)
    {
        targetRotation = targetValue;
    }

    /// <summary>
    /// Sets both values so FixedUpdate has nothing to ease and the offset jumps at once;
    /// SetTargetRotation only moves the goal.
    /// </summary>
    public void SetRotation(float targetValue)
    {
        rotation = targetValue;
        targetRotation = targetValue;
    }

    void FixedUpdate  () 
	{
		if(target == null)
			return;
		
		// With targetRotationDamping 3 and a 0.02 s step, each step closes 6% of the remaining
		// angle; LerpAngle takes the short way across 0/360.
		rotation = Mathf.LerpAngle (rotation, targetRotation,targetRotationDamping*Time.fixedDeltaTime); 
		
		wantedRotationAngle = target.eulerAngles.y+rotation;
		wantedHeight = target.position.y + height;
		
		currentRotationAngle = transform.eulerAngles.y;
		// Height moves at a fixed rate rather than proportionally: heightDamping 2 with a 0.02 s
		// step shifts it at most 0.04 units per step.
		currentHeight = transform.position.y;
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.fixedDeltaTime);
		// Damp the height
		currentHeight = Mathf.MoveTowards (currentHeight, wantedHeight, heightDamping*Time.fixedDeltaTime);
		
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle ,0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		
		Vector3 position = target.position;
		// The offset uses the eased rotation, not currentRotationAngle; LookAt below sets the
		// facing.
		position -= Quaternion.AngleAxis(rotation,Vector3.up) * target.forward * distance;
		
		// Set the height of the camera
		position.y = currentHeight;
		transform.position = position;
		
		// Always look at the target	
		transform.LookAt (target);
	
		// The linecast tests every layer except ignoreLayer. The rig itself is already placed at
		// this point, and only cameraTransform is adjusted below.
		if(cameraTransform != null)
		{
			// Clears local rotation so cameraTransform keeps the orientation LookAt just gave the
			// rig.
			cameraTransform.localRotation = Quaternion.identity;
				
			RaycastHit rayHitInfo;
			if(Physics.Linecast(target.transform.position , position , out rayHitInfo , ~ignoreLayer))
			{
				// Trigger hits and hits within minDistance + 1 of the target leave cameraTransform
				// where it was this step.
				if(rayHitInfo.collider.isTrigger  == true)
				{
					return;
				}
                
				if(Vector3.Distance(rayHitInfo.point,target.transform.position) <= minDistance +1f)
				{
					return;
				}
				
				position = rayHitInfo.point  - (rayHitInfo.point  - target.transform.position).normalized;

				// Eases toward the hit point, shifted along the camera's forward by
				// hitAdjustOffset, covering lerpTime * fixedDeltaTime of the gap per step;
				// lerpTime 1 with 0.02 s closes 2%.
				cameraTransform.position =  Vector3.Lerp(cameraTransform.position , rayHitInfo.point + cameraTransform.forward * hitAdjustOffset ,lerpTime * Time.fixedDeltaTime);
			}
			else
			{
				// With nothing in the way it eases back toward the unobstructed position at the
				// same rate.
				cameraTransform.position = Vector3.Lerp(cameraTransform.position , position ,lerpTime * Time.fixedDeltaTime);
			}
		}
		
		
	}

}
