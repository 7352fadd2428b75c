/*
 * Counts a car's traffic violations and charges a time penalty for them and for collisions.
 * Trigger enter and exit events, matched by object name, set the street segment the car is on.
 * Update then places the car in that segment's local space to track which side of the centre line
 * it is on and its heading against the street's right axis. Changing sides or driving the wrong
 * way counts as a violation. Traffic-light triggers count one when the light is red and the car
 * heads along the light. Violations and qualifying collisions all end in HitCityStaticBuildings.
 */
using UnityEngine;

public class TrafficDetection : MonoBehaviour {

	public bool inParkingMode;
	
	//illegal traffic
	public int illegalTrafficCount;
	
	public bool inCrosStraightSamber;
	public int laneState;

	public int accidentCount;
	
	
	public Vector3 carPositionInStreetStraight;
	
	public GameObject currentStreetStraight;
	
	public bool enterStreet_Straight_EnterTrigger;
	
	//car forwardAngle with street forwardAngle
	public float forwardAngle;
	
	public bool hasBeCountReverseLane;

	private float crossLimit = 0.25f;

	public	float hitTimeLeftTime;
	public	float hitTimeMinInterval=0.2f;
	public  AudioSource hitSound;
	void Start () {


		illegalTrafficCount = 0;
		accidentCount = 0;
		laneState = 0;

		carPositionInStreetStraight = Vector3.zero;
	}
	void Update () {
		// The cooldown counts down only while the game runs, and stops once it goes below zero,
		// which marks a penalty as ready.
		if(hitTimeLeftTime>=0&&!GameData.isStop) {
			hitTimeLeftTime-=Time.deltaTime;
		}
		if(enterStreet_Straight_EnterTrigger&&currentStreetStraight!=null) {
			//1 first,get in car position with street's localPosition
			carPositionInStreetStraight = currentStreetStraight.transform.InverseTransformPoint(transform.position);
			//2 second,get angle with car forward with street forward
			forwardAngle = Vector3.Angle(currentStreetStraight.transform.right,transform.forward);
			
			// laneState 0 means no side yet; the car must be more than crossLimit (0.25) local
			// units off centre on y to pick one. For example, y = 0.3 sets side 1, and a later y =
			// -0.3 counts a violation and switches to side -1.
			if(laneState==0) {
				if(carPositionInStreetStraight.y>crossLimit) {
					laneState = 1;
				}else if(carPositionInStreetStraight.y<-crossLimit) {
					laneState = -1;
				}
			}else if(laneState==1) {
				if(carPositionInStreetStraight.y<-crossLimit) {
					SetIllegalTraffic();
					laneState = -1;
				}
				// On side 1 the car should face along the street's right axis, and over 135
				// degrees means driving against it. Side -1 expects the opposite heading, under 45
				// degrees. Each counts once per lane entry.
				if(!hasBeCountReverseLane&&forwardAngle>135) {
					SetIllegalTraffic();
					hasBeCountReverseLane = true;
				}
			}else{
				if(carPositionInStreetStraight.y>crossLimit) {
					SetIllegalTraffic();
					laneState = 1;
				}
				if(!hasBeCountReverseLane&&forwardAngle<45) {
					SetIllegalTraffic();
					hasBeCountReverseLane = true;
				}
			}
		}
	}
	void OnTriggerEnter(Collider other) {
		float limitAngle = 30;
		if(other.gameObject.name.Equals("TrafficLightTrigger")) {
			//Check if nearby is RedLight
			//check angle between car forward and car position with TrafficLight
			float angle = Vector3.Angle(transform.forward,other.collider.gameObject.transform.position-transform.position);
			//直行车辆，只判断大于90度夹角的信号灯
			if(angle>90) {
				//check RedLight state
				//check angle between car forward and TrafficLight forward
				float headingAngle = Vector3.Angle(transform.forward,other.collider.gameObject.transform.forward);
				TrafficLightControl tControl = other.collider.gameObject.transform.parent.gameObject.GetComponent<TrafficLightControl>();
				// The trigger must lie more than 90 degrees from the car's forward, the car must
				// head within 30 degrees of the trigger's forward, and the parent light must be at
				// index 0.
				if(headingAngle<limitAngle&&tControl!=null&&tControl.RedLightState) {
					SetIllegalTraffic();
				}
			}
		}else {
			//设置触发点使玩家车辆不能直接穿过大马路 Setting trigger point to make sure player must go in right lane - Street_Straight.
			//bridge Street_Straight
			if((other.gameObject.name.Equals("Street_Straight")&&other.gameObject.transform.parent!=null&&other.gameObject.transform.parent.gameObject.name.Equals("StreetRoads"))
			   ||(other.gameObject.name.Equals("Rectangle001")&&other.gameObject.transform.parent!=null&&other.gameObject.transform.parent.gameObject.name.Equals("bridge"))) {
				// Entering the street or bridge surface restarts side detection but leaves
				// hasBeCountReverseLane as it was.
				inCrosStraightSamber = true;
				currentStreetStraight = other.gameObject;
				enterStreet_Straight_EnterTrigger = true;
				laneState = 0;
			}
			//进入大马路车道,判断变道扣分
			if((other.gameObject.name.Equals("Street_Straight_EnterTrigger")&&other.gameObject.transform.parent!=null)) {
				// Re-entering a lane trigger resets the one-time wrong-way flag and the side, so each
				// lane entry can be penalised once and starts with no side chosen.
				if(other.gameObject.transform.parent.gameObject.name.Equals("Street_Straight")||other.gameObject.transform.parent.gameObject.name.Equals("bridge")) {
					//enter streetLane,start detection left or right
					currentStreetStraight = other.gameObject;
					enterStreet_Straight_EnterTrigger = true;
					hasBeCountReverseLane = false;
					laneState = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// Leaving the surface clears only inCrosStraightSamber; lane tracking stops only when the
	/// enter trigger is left.
	/// </summary>
	void OnTriggerExit(Collider other) {

		if((other.gameObject.name.Equals("Street_Straight")&&other.gameObject.transform.parent!=null&&other.gameObject.transform.parent.gameObject.name.Equals("StreetRoads"))
		   ||(other.gameObject.name.Equals("Rectangle001")&&other.gameObject.transform.parent!=null&&other.gameObject.transform.parent.gameObject.name.Equals("bridge"))) {
			inCrosStraightSamber = false;
		}
		if((other.gameObject.name.Equals("Street_Straight_EnterTrigger")&&other.gameObject.transform.parent!=null)) {
			if(other.gameObject.transform.parent.gameObject.name.Equals("Street_Straight")||other.gameObject.transform.parent.gameObject.name.Equals("bridge")) {
				enterStreet_Straight_EnterTrigger = false;
				currentStreetStraight = null;
			}
		}
	}
	
	/// <summary>
	/// Each violation also runs the hit path, so it shares the time cooldown and plays the hit
	/// sound.
	/// </summary>
	public void SetIllegalTraffic() {
		illegalTrafficCount++;
		HitCityStaticBuildings();
	}
	
	
	void OnCollisionEnter (Collision collision) {
		// Ignores ground, the player car layer, trash layers and any object in its own hierarchy.
		if(collision.gameObject.layer!=LayerMask.NameToLayer("Ground")
		   &&collision.gameObject.layer!=LayerMask.NameToLayer("PayerCar")
		   &&collision.gameObject.layer!=LayerMask.NameToLayer("Trash")
		   &&collision.gameObject.layer!=LayerMask.NameToLayer("Trashcan")
		   &&(collision.transform.root!=transform)
		   ) {
			Debug.Log("Collision : "+collision.gameObject.name+" -- > "+collision.transform.root.name);
			HitCityStaticBuildings();
		}



	}
	
	public void HitCityStaticBuildings() {

		// Only one penalty per cooldown: with hitTimeMinInterval 0.2, a second hit 0.1 s after the
		// first costs no time.
		if(hitTimeLeftTime<0) {
			GameData.gameTime-=3;
			TimeReduceControl.ShowTimeReduce();
			hitTimeLeftTime = hitTimeMinInterval;
		}
		// The sound plays on every hit, including hits during the cooldown.
		if(GameData.isOnSound) {
			hitSound.mute = !GameData.isOnSound;
			hitSound.volume = GameData.soundValue;
			hitSound.Play();
		}
	}
}
