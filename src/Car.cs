/*
 * Drives a wheel-collider vehicle and runs its scripted trash actions. Update eases steering
 * toward a goal angle and holds the heading while steering is near zero. From the torque and brake
 * values stored by SetMotorTorque and SetBrakeTorque it also drives exhaust emission, lamps,
 * engine sound and the forward/backward camera swap. Action methods make the rigidbody kinematic,
 * switch to an action camera and hand a callback to trashmaster. The End methods then restore
 * physics and the player's camera, and EndCollectionTrash can chain straight into ClearTrash.
 */
using UnityEngine;
using DG.Tweening;

public class Car : MonoBehaviour {
    /// <summary>
    /// Returns the instance set by the most recent Awake; null before any Car has awakened.
    /// </summary>
    public static Car GetInstance()
    {
        return instance;
    }

	public GameMain gameMainInstance;

	public TrashmasterBehaviourControl	trashmaster;
	
	public TaskArrowListControl			taskArrowListControl;
	
	public 	Vector3			rigidbodyCenter;
	
	public bool		inTrashFactoryArea;
	
	public float		maxSteer			= 30;
	public float		steeringSpeed		= 10;
	public float		maxMoto				= 10;
	public float		brakeCarBrakeToque	= 100;
	public float		normalCarBreakToque	= 10;
	
	public float        currentRotation     = 0;
    public bool         rotationAdjustFlag  = false;

	public bool			playCarStartUpSound = true;
	
	public Vector3 		targetOpenContainerPosition;

	public Vector3 		currentEulerAngles;

	private static Car 	instance;
	
	public 	Light 		rightLight;
	public 	Light 		leftLight;
	
	public	StopStage		currentStopStage;
	public Camera			currentParkingCamera;
	
	public int exhaustType = 1;

	void Awake()
	{
		instance = this;
		// The fixed name lets other scripts recognise this body by name, as DongtaiBody does on
		// collision.
		gameObject.name = "Car";
	}

	/// <summary>
	/// Zeroes torque, applies normal braking and records the heading for Update's lock. It also
	/// detaches the camera rig from the car so the rig no longer moves with it.
	/// </summary>
	public void Init()
	{
		SetMotorTorque(0);
		SetBrakeTorque(normalCarBreakToque);
		
		currentEulerAngles = transform.eulerAngles;
		currentRotation = currentEulerAngles.y;
		
		trashmaster.Init();
		
		cameraFollow.transform.parent = null;
		
		// With trashcans present, controls are disabled and the clamp-opening action starts 0.2 s
		// later under the collect camera; otherwise the first loop view is shown.
		if(trashmaster.trashcans.Length > 0)
		{
			gameMainInstance.ToggleControlButtonEnable(false);
			cameraFollow.ChangeCameraByName(collectTrashActionCameraViewName);
			Invoke("OpenCapClampAction",0.2f);
		}
		else
		{
			SetCameraView(0);
		}
		
		cameraFollow.UpdateCamera(true);
		cameraFollow.UpdateCamera(true);
	}

	// Update is called once per frame
	void Update () 
	{  
		
		// Steering eases at steeringSpeed degrees per second; 10 at 60 fps moves about 0.17
		// degrees a frame.
		currentSteerAngle =  Mathf.MoveTowards(currentSteerAngle,targetSteeringAngle,steeringSpeed*Time.deltaTime);
		
		// Goals under 1 degree snap to zero only after this frame's easing step has used them.
		if(Mathf.Abs(targetSteeringAngle) < 1f )
		{
			targetSteeringAngle = 0f;
		}
		
		// While not steering and no scripted rotation runs, yaw is forced back to the stored
		// heading each frame so physics cannot drift it; otherwise the stored heading follows the
		// car.
		if(Mathf.Abs(targetSteeringAngle) < 0.5f && rotationAdjustFlag == false)
		{
			currentEulerAngles = transform.eulerAngles;
			currentEulerAngles.y = currentRotation;
			transform.eulerAngles = currentEulerAngles;
		}
		else
		{
			currentEulerAngles = transform.eulerAngles;
			currentRotation = currentEulerAngles.y;
		}
		
		
		for(int i=0;i<steerWheels.Length;i++)
		{	
			steerWheels[i].steerAngle = currentSteerAngle;
 		}
		
		rigidbody.centerOfMass = rigidbodyCenter;
		

		// Below 1 unit of torque the gas timer resets and emission sits at half of
		// maxParticleCount.
		if(Mathf.Abs(currentMotorTorque) < 1)
		{
			gasTime = gastLimitTime;
			particleCount = maxParticleCount/2f;
		}
		else
		{	
			gasTime -= Time.deltaTime;
				
			// Emission starts at maxParticleCount and falls linearly to half over gastLimitTime.
			// With max 100 and limit 2, after 0.5 s gasTime is 1.5 and the count is (0.75 + 1) *
			// 50 = 87.5. Both branches yield the same value.
			if(exhaustType ==1)
			{
				if(gasTime > 0)
					particleCount =((gasTime/gastLimitTime)+1) * (maxParticleCount/2f);
				else
					particleCount =  maxParticleCount/2f;	
			}
			else
			{
				if(gasTime > 0)
					particleCount =((gasTime/gastLimitTime)+1) * maxParticleCount/2f;
				else
					particleCount =  maxParticleCount/2f;	
			}
		}
		
		for(int i=0;i<exhausts.Length;i++)
		{
			exhausts[i].maxEmission = particleCount;
			exhausts[i].minEmission = particleCount ;
		}
		
		if(leftLight != null)
		{
			// Exact comparison: only a brake torque equal to brakeCarBrakeToque lights both lamps.
			if(nowCarBreakToque == brakeCarBrakeToque)
			{	
				leftLight.enabled = true;
				rightLight.enabled = true;
			}	
			else
			{
				leftLight.enabled = false;
				rightLight.enabled = false;
			}
			
			// Driving forward with more than 5 degrees of steer leaves only the lamp on the
			// turning side lit, overriding the brake state.
			if(currentMotorTorque > 0)
			{
				if(currentSteerAngle>5f)
				{
					rightLight.enabled = true;
					leftLight.enabled = false;
				}	
				if(currentSteerAngle<-5f)
				{
					rightLight.enabled = false;
					leftLight.enabled = true;
				}
			}
		}

		// Sound changes by 0.01 per frame, so fade speed follows frame rate. When idle, pitch
		// falls to about 0.5, and once volume reaches 0.01 the source stops and the game's playing
		// flag is cleared.
		if(currentMotorTorque == 0f)
		{
			if(motoSound.pitch > 0.5f)
			{
				motoSound.pitch -= 0.01f;	
			}
			
			if(motoSound.volume > 0.01f)
			{
				motoSound.volume -= 0.01f;	
			}
			else
			{
				motoSound.volume = 0f ;
				gameMainInstance.isMotoSoundPlaying = false;
				motoSound.Stop();
			}
		}
		else
		{
			if(motoSound.pitch < 0.95f)
			{
				motoSound.pitch += 0.01f;	
			}
			
			if(motoSound.volume < GameData.soundValue)
			{
				motoSound.volume += 0.01f;	
			}
		}
		
		CheckBackwardOrForwardCamera();
	}
	
	/// <summary>
	/// Acts only when checkBackCameraView is on and the parking state has target stop stages. Above
	/// adjustCameraViewMinSpeed, a negative motorDir swaps the forward view to the backward one and
	/// a positive motorDir swaps back. The speed test uses velocity magnitude, not direction.
	/// </summary>
	public void CheckBackwardOrForwardCamera()
	{
		if(checkBackCameraView == false)
			return;
				
		if(gameMainInstance.parkingPercentState.targetParkingStopStages != null)
		{
			if(motorDir < 0)
			{
				if(rigidbody.velocity.magnitude >= adjustCameraViewMinSpeed)
				{
					if(cameraFollow.cameraName == forwardCameraViewName)
					{
						cameraFollow.ChangeCameraByName(backwardCameraViewName);
					}
				}
			}
			
			if(motorDir > 0)
			{
				if(rigidbody.velocity.magnitude >= adjustCameraViewMinSpeed)
				{
					if(cameraFollow.cameraName == backwardCameraViewName)
					{
						cameraFollow.ChangeCameraByName(forwardCameraViewName);
					}
				}
			}
		}
	}

	public void SetGlassCameraEnable(bool flag)
	{
		for(int i=0;i<glassCameras.Length;i++)
		{
			glassCameras[i].enabled = flag;
		}
	}
	
	/// <summary>
	/// Sets both angles so the wheels turn at once; SteerAngle only moves the goal for Update to
	/// ease toward.
	/// </summary>
	public void SetSteerAngle(float steeringAngle)
	{
		currentSteerAngle = steeringAngle;
		targetSteeringAngle = steeringAngle;
	}
	
	public void SteerAngle(float steeringAngle)
	{
		targetSteeringAngle = steeringAngle;
	}
	
	/// <summary>
	/// dir scales maxMoto: with maxMoto 10, dir -1 puts -10 torque on every motor wheel.
	/// </summary>
	public void SetMotorDirection(int dir)
	{
		motorDir = dir;
	 	
		SetMotorTorque(maxMoto*dir);
	}
	
	public void SetMotorTorque(float targetValue)
	{
		for(int i=0;i<motorWheels.Length;i++)
		{
			motorWheels[i].motorTorque = targetValue;
		}
		currentMotorTorque = targetValue;
	}

	public void SetBrakeTorque(float targetValue)
	{
		for(int i=0;i<brakeWheels.Length;i++)
		{
			brakeWheels[i].brakeTorque = targetValue;
		}
		
		nowCarBreakToque = targetValue;
		
	}
	
	public void PlayCarStartUpSound()
	{
		if(playCarStartUpSound)
		{
			if(carStart != null)
			{	
				carStart.mute = !GameData.isOnSound;
				carStart.volume = GameData.soundValue;
				carStart.Play();

				// FinishCarStart runs at two thirds of the clip length, for example 2 s for a 3 s
				// clip, or after 1 s when there is no start-up source.
				Invoke("FinishCarStart",carStart.clip.length * 2f/3f);
			}
			else
			{
				Invoke("FinishCarStart",1f);
			}
		}
	}
	
	public void CarForward(System.Action callBack)
	{
		RotationWheel(trashmaster.carMoveOffset,trashmaster.carMoveDuration);
		
		// The root moves forward carMoveOffset over carMoveDuration, linearly in fixed steps; on
		// completion FinishCarForward stops the wheel visuals and notifies trashmaster.
		DOTween.To(
			() => transform.root.position, x => transform.root.position = x, transform.root.position + transform.root.forward * trashmaster.carMoveOffset, trashmaster.carMoveDuration)
			.OnComplete(FinishCarForward).SetUpdate(UpdateType.Fixed).SetEase(Ease.Linear);
	}
	
	public void FinishCarForward()
	{
		trashmaster.FinishCarForward();
		EndRotationWheel();
	}
	
	public void RotationWheel(float distance,float time)
	{
		for(int i=0;i<wheelbangs.Length;i++)
		{
			wheelbangs[i].AdjustRotation(distance,time);
		}
	}
	
	public void EndRotationWheel()
	{
		for(int i=0;i<wheelbangs.Length;i++)
		{
			wheelbangs[i].AdjustRotation(0);
		}
	}

	public void CarBackward(System.Action callBack)
	{
		RotationWheel(-trashmaster.carMoveOffset,trashmaster.carMoveDuration);
		
		// The goal is carMoveOffset behind the current stop stage at the car's own height, so
		// currentStopStage must be set.
		targetOpenContainerPosition = currentStopStage.transform.position - (currentStopStage.transform.forward *  trashmaster.carMoveOffset);
		targetOpenContainerPosition.y = transform.position.y;
		
		DOTween.To(
		 () => transform.root.position, x => transform.root.position = x, targetOpenContainerPosition, trashmaster.carMoveDuration ).SetUpdate(UpdateType.Fixed).OnComplete(FinishCarBackward);

		
		transform.DORotate(currentStopStage.transform.rotation.eulerAngles,trashmaster.carMoveDuration).SetUpdate(UpdateType.Fixed);
		
		// Keeps Update's heading lock from fighting the DORotate tween until FinishCarBackward
		// clears it.
		rotationAdjustFlag = true;
	}
	
	public void FinishCarBackward()
	{
		EndRotationWheel();
		rotationAdjustFlag = false;
		
		trashmaster.FinishCarBackward();
		
	}
	
	public void EndConnectTrashcan()
	{
		if(currentStopStage != null)
		{
			currentStopStage.SetComplete();
		}
		
	}
	
	public void CollectionTrash(){ CollectionTrash(EndCollectionTrash); }

	public void CollectionTrash(System.Action callBack)
	{	
		// Ignored while trashmaster is busy, so repeated presses do not restart the action.
		if(trashmaster.inActionState || trashmaster.inCollectingTrashState)
		{	
			return;
		}
		
		rigidbody.isKinematic = true;
		
		ToggleActionCameraView(ActionFlags.CollectTrashAction);
		
		// The target must be found before the comparison below, which completes the stop stage
		// when its trashcan is the one chosen.
		trashmaster.SearchTargetTrash();
		
		if(currentStopStage != null)
		if(trashmaster.currentTargetTrashcan == currentStopStage.tagetTrashControl)
		{
			currentStopStage.SetComplete();
		}
		
		trashmaster.CollectionTrash(callBack);
	}
	
	public void EndCollectionTrash()
	{
		rigidbody.isKinematic = false;
		
		ToggleActionCameraView(ActionFlags.None);
		
		// Without a trash factory parking stage, unloading follows collection at once.
		if(null == gameMainInstance.trashFactoryParkingStage)
		{
			ClearTrash();
		}
	}
	
	public void ClearTrash(){ ClearTrash(EndClearTrash); }

	public void ClearTrash(System.Action callBack)
	{	
		if(trashmaster.inActionState || trashmaster.inClearTrashState)
		{
			return;
		}
		
		ToggleActionCameraView(ActionFlags.ClearTrashAction);
		
		rigidbody.isKinematic = true;
		trashmaster.ClearTrash(callBack,(gameMainInstance.trashFactoryParkingStage != null));
	}
	
	public void EndClearTrash()
	{
		rigidbody.isKinematic = false;
		
		ToggleActionCameraView(ActionFlags.None);
		
		gameMainInstance.CheckGameWin();
	}
	
	public void OpenCapClampAction() { OpenCapClampAction(EndOpenCapClampAction); }

	public void OpenCapClampAction(System.Action callBack)
	{	
		if(trashmaster.inActionState || trashmaster.inOpeningCapClampState)
		{
			return;
		}
		
		ToggleActionCameraView(ActionFlags.CollectTrashAction);
		
		rigidbody.isKinematic = true;
		
		trashmaster.OpenCapClampAction(callBack);
	}
	
	public void EndOpenCapClampAction()
	{
		rigidbody.isKinematic = false;
		ToggleActionCameraView(ActionFlags.None);
	}
	
	public void ToggleActionCameraView(ActionFlags actionViewFlag)
	{
		if(actionViewFlag != ActionFlags.None)
		{	
			gameMainInstance.ToggleControlButtonEnable(false);
			
			if(actionViewFlag == ActionFlags.CollectTrashAction)
			{
				cameraFollow.ChangeCameraByName(collectTrashActionCameraViewName);
			}
			else if(actionViewFlag == ActionFlags.ClearTrashAction)
			{
				cameraFollow.ChangeCameraByName(clearTrashActionCameraViewName);
			}
		}
		else
		{
			// Returning to None re-enables controls, then shows the parking camera if one is set
			// or reapplies the current loop view.
			gameMainInstance.ToggleControlButtonEnable(true);
			if(currentParkingCamera != null)
			{
				currentParkingCamera.enabled = true;
			}
			else
			{
				NextCameraView(0);
			}		
		}
	}
	/// <summary>
	/// With a parking camera set this only disables it and returns, and during the collect or clear
	/// view a nonzero step is ignored. A step of 0 on the connect-trashcan view becomes 1, so index
	/// 2 on that view moves to 3.
	/// </summary>
	public void NextCameraView(int nextStep = 1)
	{
		if(	currentParkingCamera != null ||
			((cameraFollow.cameraName == collectTrashActionCameraViewName || cameraFollow.cameraName == clearTrashActionCameraViewName) && nextStep != 0)
		)
		{
			if(currentParkingCamera != null)
			{
				currentParkingCamera.enabled = false;	
			}
			
			return;
		}
		
		nextStep = Mathf.Clamp(nextStep,0,1);
	
		if(cameraLoopViewNames[cameraViewIndex] == connectTrashcanActionCameraviewName)
		if(nextStep == 0)
		{
			nextStep = 1;
		}
		
		cameraViewIndex += nextStep;
		
		SetCameraView(cameraViewIndex);
	}
	
	public void SetCameraView(int targetCameraView)
	{
		cameraViewIndex = targetCameraView;
		
		// Wraps the index: with four loop views, 4 becomes 0.
		cameraViewIndex %= cameraLoopViewNames.Length;
		
		taskArrowListControl.SetPosition(cameraViewIndex);
		
		// A view the camera cannot switch to makes the loop try the next one.
		if(!cameraFollow.ChangeCameraByName(cameraLoopViewNames[cameraViewIndex]))
		{
			NextCameraView(1);
		}
		else
		{
			if(cameraFollow.cameraName == firstCameraViewName || cameraFollow.cameraName == connectTrashcanActionCameraviewName)
			{
				cameraFollow.UpdateCamera(true);
			}
		}
	}
	
	public void SetParkingView(Camera parkingCamera = null)
	{
		currentParkingCamera = parkingCamera;
		NextCameraView(0);
	}
	
	public bool				FoldFlag_BeginFlag_Wheels;
		
	public WheelCollider[] 	steerWheels;
	public WheelCollider[] 	brakeWheels;
	public WheelCollider[] 	motorWheels;
	
	public wheelbang[] wheelbangs;
		
	public bool				FoldFlag_EndFlag_Wheels;
		
	public bool				FoldFlag_BeginFlag_Controls;
		
	public float			currentSteerAngle;
	public float			targetSteeringAngle;
	public float			currentMotorTorque;
	public int				motorDir;
	public float			nowCarBreakToque;

	public bool				FoldFlag_EndFlag_Controls;
		
	public bool				FoldFlag_BeginFlag_CameraAndExhausts;
	
	public SmoothFollow			cameraFollow;
	
	public bool 				checkBackCameraView = false;
	public float 				adjustCameraViewMinSpeed;
	
	public string				backwardCameraViewName;
	public string				forwardCameraViewName;
	public string 				clearTrashActionCameraViewName;
	public string				collectTrashActionCameraViewName;
	
	public string				connectTrashcanActionCameraviewName;
	public string 				firstCameraViewName;
	public string[] 			cameraLoopViewNames;
	/// <summary>
	/// Index into cameraLoopViewNames, kept in range by SetCameraView.
	/// </summary>
	public int					cameraViewIndex;
	
	public Transform			godCameraTargetPoint;
	
	public AudioSource 			motoSound;
	public AudioSource			carStart;
			
	public bool					inParkingMode;
	public Camera[]				glassCameras;
		
	public ParticleEmitter[] 	exhausts;
	
	public float 				maxParticleCount = 100;
	public float 				particleCount;
	public float 				gasTime;
	public float 				gastLimitTime = 2;		
	
	public bool				FoldFlag_EndFlag_CameraAndExhausts;
}
