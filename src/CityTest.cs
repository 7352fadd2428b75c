/*
 * Turns keyboard or tilt input and on-screen IMGUI buttons into calls on VehicleControl, which
 * sets accelerator direction, brake and steering fraction. Update reads the arrow and Menu keys on
 * Windows and macOS, or the accelerometer elsewhere, and passes the steering value on every frame.
 * OnGUI polls RepeatButtons on every GUI pass, and they write the same accelerator and brake
 * flags, so whichever call runs last in a frame wins.
 */
using UnityEngine;
using UnityEngine.UI;
public class CityTest : MonoBehaviour {
	
	public VehicleControl vehicleControl;

	public bool angleDown = false;

	public float anglePercent = 0;

	void Start () {
		Input.multiTouchEnabled = true;
	}
	void Update () {
		if(Application.platform==RuntimePlatform.WindowsPlayer
		   || Application.platform==RuntimePlatform.WindowsEditor || Application.platform==RuntimePlatform.OSXPlayer || Application.platform==RuntimePlatform.OSXEditor) {
			// When angleDown is true the axis is not read, so anglePercent keeps whatever value it
			// already holds.
			if(!angleDown) {
				anglePercent = Input.GetAxis("Horizontal");
			}

			if(Input.GetKeyDown(KeyCode.UpArrow)) {
				vehicleControl.OnAcceleratorDown(1);
			}
			if(Input.GetKeyUp(KeyCode.UpArrow)) {
				vehicleControl.OnAcceleratorUp();
			}
			if(Input.GetKeyDown(KeyCode.DownArrow)) {
				vehicleControl.OnAcceleratorDown(-1);
			}
			if(Input.GetKeyUp(KeyCode.DownArrow)) {
				vehicleControl.OnAcceleratorUp();
			}
			// Menu is the brake key; the Brake button in OnGUI checks the same key so it does not
			// release a brake held from the keyboard.
			if(Input.GetKeyDown(KeyCode.Menu)) {
				vehicleControl.OnBrakeDown();
			}
			if(Input.GetKeyUp(KeyCode.Menu)) {
				vehicleControl.OnBrakeUp();
			}
		}else{
			// Sideways tilt, in units of g, becomes the steering fraction.
			anglePercent = Input.acceleration.x;
		}

		if(Input.GetKeyUp(KeyCode.Escape)) {
			Application.Quit();
		}

		// With maxSteeringAngle 30, anglePercent 0.5 sets a target steer angle of 15 degrees.
		vehicleControl.SteeringAngle(anglePercent);

		// A car that falls below y = -10 reloads the whole scene.
		if(vehicleControl.transform.position.y<-10) {
			vehicleControl.ResetVehicle();
		}
	}
	
	void OnGUI () {
		// Records that Forward or an arrow key is held so no branch resets the accelerator to 0
		// in the same pass.
		bool isOn = Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow);

		// Used only as a readout of velocity and centre of mass; the click result is ignored.
		GUI.Button(new Rect(0,Screen.height-50,Screen.width/2,50),"Speed : "+vehicleControl.rigidbody.velocity.ToString()+"-> Center :"+vehicleControl.rigidbody.centerOfMass.ToString());
		if(GUI.RepeatButton(new Rect(Screen.width*0.875f,Screen.height*0.5f,Screen.width*0.125f,Screen.height*0.25f),"Forward")) {
			vehicleControl.OnAcceleratorDown(1);
			isOn = true;
		}else if(!isOn){
			// With no button or key held, OnAcceleratorDown(0) still marks the accelerator as down
			// but with zero direction, which yields zero motor torque.
			vehicleControl.OnAcceleratorDown(0);
		}

		
		if(GUI.RepeatButton(new Rect(Screen.width*0.875f,Screen.height*0.75f,Screen.width*0.125f,Screen.height*0.25f),"Backward")) {
			vehicleControl.OnAcceleratorDown(-1);
		}else if(!isOn){
			vehicleControl.OnAcceleratorDown(0);
		}


		// The brake is released only if the Menu key is not also held.
		if(GUI.RepeatButton(new Rect(Screen.width*0.75f,Screen.height*0.75f,Screen.width*0.125f,Screen.height*0.25f),"Brake")) {
			vehicleControl.OnBrakeDown();
		}else if(!Input.GetKey(KeyCode.Menu)){
			vehicleControl.OnBrakeUp();
		}

		if(GUI.Button(new Rect(0,Screen.height*0.5f,Screen.width*0.125f,Screen.height/4),"Reset Vehicle")) {
			vehicleControl.ResetVehicle();
		}
	}
}
