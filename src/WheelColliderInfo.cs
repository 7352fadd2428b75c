/*
 * Copies its WheelCollider's steer angle, motor torque and brake torque into public fields every
 * frame.
 */
using UnityEngine;

public class WheelColliderInfo : MonoBehaviour {

	public float steerAngle;
	public float motorTorque;
	public float brakeTorque;

	public WheelCollider wheel;

	void Start () {
		wheel = gameObject.GetComponent<WheelCollider>();
	}
	void Update () {
		steerAngle = wheel.steerAngle;
		motorTorque = wheel.motorTorque;
		brakeTorque = wheel.brakeTorque;
	}
}
