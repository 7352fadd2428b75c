/*
 * Drives a WheelCollider car from state that input handlers set. OnAcceleratorDown/Up,
 * OnBrakeDown/Up and SteeringAngle only store flags and targets. Update applies them every frame
 * as motor torque on the drive wheels, brake torque on all wheels and a steer angle eased toward
 * the target, then caps speed and turns the wheel meshes to match.
 */
using UnityEngine;

public class VehicleControl : MonoBehaviour {
	public WheelCollider[] steeringWheels,capstanWheels,allWheels;
	public GameObject[] wheelObjects;
	
	public float brakeTorque; //power to brake the car

	public float normalBrakeTorque;

	public float motorTorque; //power to drive the car

	public float steeringAngleSpeed = 30; //steering wheel angle turn speed

	public float maxSteeringAngle; //max angle of steering wheels to turn
	public float currentAngle,targetAngle;

	public float maxSpeed = 60;

	//control acceleratorDir,-1 means backWard,1 means forWard
	public int acceleratorDir;
	public bool isAcceleratorDown;
	public bool isBrakeDown;
	
	public Vector3 initPosition;
	public Quaternion initRotation;
	public Vector3 initScale;

	
	void Start () {

		initPosition = transform.position;
		initRotation = transform.rotation;
		initScale = transform.localScale;

		for(int i=0;i<allWheels.Length;i++) {
			// Each wheel gets a WheelColliderInfo that shows its live settings.
			allWheels[i].gameObject.AddComponent<WheelColliderInfo>();
		}
	}
	void Update () {


		// The centre of mass is set back to the body's origin on every frame.
		rigidbody.centerOfMass = new Vector3(0,0,0);
		//when accelerator down,drive wheels run forward or backWard
		if(isAcceleratorDown) {
			for(int i=0;i<capstanWheels.Length;i++) {
				// A direction of 0 gives zero torque even while the accelerator is down.
				capstanWheels[i].motorTorque = motorTorque*acceleratorDir;
			}
		}else {
			for(int i=0;i<capstanWheels.Length;i++) {
				capstanWheels[i].motorTorque = 0;
			}
		}
		//when brake down,all wheels run off
		if(isBrakeDown) {
			for(int i=0;i<allWheels.Length;i++) {
				// Without the brake, every wheel holds normalBrakeTorque.
				allWheels[i].brakeTorque =brakeTorque;
			}
		}else {
			for(int i=0;i<allWheels.Length;i++) {
				allWheels[i].brakeTorque = normalBrakeTorque;
			}
		}


		// Steering moves at most steeringAngleSpeed degrees per second; at 30, going from 0 to 15
		// takes 0.5 s.
		currentAngle = Mathf.MoveTowards(currentAngle,targetAngle,steeringAngleSpeed*Time.deltaTime);
		for(int i=0;i<steeringWheels.Length;i++) {
			steeringWheels[i].steerAngle = currentAngle;
		}

		if(rigidbody.velocity.magnitude>maxSpeed) {
			// Rescales the velocity to maxSpeed and keeps its direction.
			rigidbody.velocity = rigidbody.velocity.normalized*maxSpeed;
		}	
		Vector3 euler = Vector3.zero;
		// Meshes pair with wheels by index, and the loop stops at the shorter array.
		for(int i=0;i<allWheels.Length&&i<wheelObjects.Length;i++) {
			
			euler = wheelObjects[i].transform.localRotation.eulerAngles;
			euler.y = allWheels[i].steerAngle;
			wheelObjects[i].transform.localRotation = Quaternion.Euler(euler);
			// Turns the mesh by the wheel's rpm value, in degrees, on each frame.
			wheelObjects[i].transform.Rotate(Vector3.right*allWheels[i].rpm);
		}
	}
	
	public void OnAcceleratorDown(int dir=1) {
		acceleratorDir = dir;
		isAcceleratorDown = true;
		
	}
	public void OnAcceleratorUp() {
		isAcceleratorDown = false;
		
		acceleratorDir = 0;
	}

	
	public void OnBrakeDown() {
		isBrakeDown = true;
	}
	public void OnBrakeUp() {
		isBrakeDown = false;
	}
	public void SteeringAngle(float value) {
		targetAngle = value*maxSteeringAngle;
	}
	
	public void ResetVehicle() {
		Application.LoadLevel(Application.loadedLevelName);
	}
}
