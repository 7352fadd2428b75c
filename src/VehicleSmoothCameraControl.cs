/*
 * Moves this object onto the Car instance, switching between car height for downfreshInterval
 * seconds and upOffset above it for upfreshInterval seconds. It freezes while the game is stopped,
 * won or over, or when there is no target.
 */
using UnityEngine;

public class VehicleSmoothCameraControl : MonoBehaviour {

	public Transform target;
	public Transform root;
	public float upOffset;

	public bool downFollowState;
	public float upfreshInterval;
	public float downfreshInterval;

	public float timeLeft;

	void Start () {
		root = transform;
		target = Car.GetInstance().transform;
		timeLeft = downfreshInterval;
		downFollowState = true;
	}
	void Update () {

		if(GameData.isStop||GameData.isWin||GameData.isGameOver||target==null) {
			return;
		}

		timeLeft -= Time.deltaTime;
		// Each phase loads the other phase's interval before the state flips.
		if(timeLeft<0) {
			if(downFollowState) {
				timeLeft = upfreshInterval;
			}else{
				timeLeft = downfreshInterval;
			}
			downFollowState = !downFollowState;
		}

		if(!downFollowState) {
			root.position = target.position + Vector3.up * upOffset;
		}else{
			root.position = target.position;
		}
	}
}
