using UnityEngine;

public class CameraTargetControl : MonoBehaviour {

	public Transform target;

	public Vector3 positionOffset;

	public float angleDamping = 10.0f;

	void Start () {
		if(target==null) {
			target = transform.root;
		}
		// Briefly parenting to the target converts the current world position into the target's
		// local space, so the offset is whatever the scene layout had; unparenting afterwards lets
		// Update follow by hand.
		transform.parent = target;
		positionOffset = transform.localPosition;
		transform.parent = null;
	}
	void Update () {
		transform.position = target.TransformPoint(positionOffset);
		// Yaw only catches up once the gap exceeds angleDamping degrees, and then turns the shorter
		// way towards the target at a rate proportional to the gap per second.
		if(Mathf.Abs(Mathf.DeltaAngle(transform.rotation.eulerAngles.y,target.rotation.eulerAngles.y)) >angleDamping) {
			transform.Rotate(Vector3.up *Mathf.DeltaAngle(transform.rotation.eulerAngles.y,target.rotation.eulerAngles.y)*Time.deltaTime);
		}
	}
}
