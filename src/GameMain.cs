/*
 * Runs one round of a trash-collecting driving level. Start reads the level from the scene name
 * into GameData, gathers the trashcans and parking stages from the scene, and hands them to the
 * percent display, the arrows and the menus. UI button handlers, and keyboard input when
 * GameData.isPC is set, become motor direction and brake torque on the shared Car. Each frame
 * Update counts down GameData.gameTime, steers from the pan control, and picks either the
 * near-target percent display or the far-target direction arrows. Win and game over are signalled
 * through static GameData flags, which also gate the timer and the menus.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameMain : MonoBehaviour
{
	public Car carTarget;
	public TimeInfo timeText;
	
	/// <summary>
	/// Set in Awake, so GetInstance returns null until this object has woken; other scripts should
	/// read it from their Start or later.
	/// </summary>
	private static GameMain instance = null;
	
	public AudioSource bgmSound;
	
	public static GameMain GetInstance()
	{
		return instance;
	}
	
	public bool FoldFlag_BeginFlag_CarControl; //CarControl
	public bool gasDownState;
	public bool brakeDownState;
	/// <summary>
	/// When true, each gear button press cycles the state; when false, the state becomes the index
	/// of the pressed button in shiftGearButtonList.
	/// </summary>
	public bool loopGearState = true;
	public ButtonDownControl gasButtonDownControl;
	public UnityEngine.UI.RawImage gasButtonRawImage;
	public ButtonDownControl brakeButtonDownControl;
	public UnityEngine.UI.RawImage brakeButtonRawImage;
	/// <summary>
	/// Indexed by shiftGearButtonCurrentState; the value is passed to Car.SetMotorDirection when
	/// gas is pressed. PC control looks up the entries 1 and -1 to pick the forward and reverse
	/// gears.
	/// </summary>
	public List<int> shiftGearMotorList;
	public ButtonDownControl shiftGearButtonDownControl;
	public UnityEngine.UI.RawImage shiftGearButtonRawImage;
	/// <summary>
	/// Current index into shiftGearMotorList; Start overwrites this starting value through
	/// SetShiftGear(1).
	/// </summary>
	public int shiftGearButtonCurrentState = 1;
	public int shiftGearButtonStateCount = 3;
	public List<UnityEngine.UI.Button> shiftGearButtonList;
	public UnityEngine.UI.Button gasButton;
	public UnityEngine.UI.Button brakeButton;
    public PanCtrl pan;
	public Color buttonDownColor = new Color(1, 1, 1, 1.0f);
	public Color buttonUpColor = new Color(1, 1, 1, 0.6f);
    /// <summary>
    /// Set on the first gas press so the engine sound is started only once; nothing here clears it.
    /// </summary>
    public bool isMotoSoundPlaying = false;
    public bool FoldFlag_EndFlag_CarControl; //CarControl
    public bool FoldFlag_BeginFlag_Menus; //Menus
    
	public UnityEngine.UI.Button stopButton;
	
	public GameWinMenu winMenu;
	
	public StopMenu stopMenu;
	
	public GameOverMenu overMenu;
    public bool FoldFlag_EndFlag_Menus; //Menus



    public bool FoldFlag_BeginFlag_MissionInfo; //Mission Info
    public TaskArrowListControl taskArrowListControl;
    public MissionDirectionArrow missionDirectArrow;
    public ParkingPercentState parkingPercentState;
    public float percent;
    public StopStage[] parkingStages;
	public StopStage trashFactoryParkingStage;
    public DoorTrigger[] trashFactoryDoorTriggers;
    public float showWinMenuDelayTime = 1.0f;
    /// <summary>
    /// Countdown in seconds, reset by GameWin and decremented in Update; the win menu opens on the
    /// frame it crosses zero.
    /// </summary>
    public float showWinMenuDelayTimeLeft = 1.0f;
    public List<TrashcanControl> trashcans;
    public MissionInfo missionInfo;
    /// <summary>
    /// Number of trashcans with HasClear, recomputed on every CheckMissionComplete call.
    /// </summary>
    public int currentCompleteCount;
    public bool FoldFlag_EndFlag_MissionInfo; //Mission Info
   
   void Awake( )
	{
		instance = this;
	}

	void Start ()
	{
		// Failures from the ad call are logged and swallowed so the rest of level setup still
		// runs.
		try {
        Debug.Log("ShowInterstisialAdmob");
        ZallalinSDKManager.InstantiateOpenInterstitialAds();
		} catch
		{
        Debug.Log("ShowInterstisialAdmob Error");
	}

        GoogleAnalyticsV4.instance.LogEvent("Level", GameData.currentLevel.ToString(), "--", 0); //first report: check mobile can reports level status

        // Must be fetched before the button colours and Init below, which all use the car.
        carTarget = Car.GetInstance();
		SetShiftGear(1);
       
		gasButtonRawImage.color = buttonUpColor;
		brakeButtonRawImage.color = buttonUpColor;
		shiftGearButtonRawImage.color = buttonUpColor;
        carTarget.gameMainInstance = this;
        carTarget.Init();
		
		if(GameData.isOnBgm)
		{
			bgmSound.volume = GameData.bgmValue;
			bgmSound.loop = true;
			bgmSound.Play();
		}
		
		// A scene named like "Level12" yields level 12 once the five-character prefix is dropped;
		// names containing "City" keep the current level, and any other name is treated as the
		// last level.
		if(Application.loadedLevelName.Contains("Level"))
		{
			GameData.currentLevel = int.Parse( Application.loadedLevelName.Substring(5));
		}
		else if(!Application.loadedLevelName.Contains("City"))
		{
			GameData.currentLevel = GameData.totalLevel;
		}
		
		// The time limit and medal thresholds depend on currentLevel, so they must follow the
		// level parsing above.
		GameData.gameTime = GameData.GetGameTime(GameData.currentLevel);
		
		GameData.winGold = GameData.GetGameWinGoldTime(GameData.currentLevel);
		GameData.winGilver = GameData.GetGameWinGilverTime(GameData.currentLevel);
		GameData.winCopper = GameData.GetGameWinCopperTime(GameData.currentLevel);
        GameData.Reset();

        parkingStages = FindObjectsOfType<StopStage>();
        // Filled before InitTotalMissionCount and SearchTargetTrash, which both read this list.
        trashcans.Clear();
        trashcans.AddRange( carTarget.trashmaster.trashcans );
        missionInfo.InitTotalMissionCount(trashcans.Count);
        float currentTranshcanMinDistance = 0;
        for (int i = 0; i < parkingStages.Length; i++)
        {
            if (parkingStages[i].parkingStopStageType == ParkingTargetType.TrashCan)
            {
                // Each trashcan stage is paired with the nearest trashcan that is not yet cleared.
                parkingStages[i].tagetTrashControl = SearchTargetTrash( parkingStages[i].transform.position , out currentTranshcanMinDistance ) ;
            }else if(parkingStages[i].parkingStopStageType == ParkingTargetType.TrashFactory)
            {
                // If the scene has several factory stages, the last one found is kept.
                trashFactoryParkingStage = parkingStages[i];
            }
        }
        trashFactoryDoorTriggers = GameObject.FindObjectsOfType<DoorTrigger>();
        for (int i = 0; i < trashFactoryDoorTriggers.Length; i++)
        {
            trashFactoryDoorTriggers[i].Init();
            // Door triggers whose tween name contains "Door" but are not in range of the factory
            // stage are disabled.
            if (trashFactoryDoorTriggers[i].doorTweenName.Contains("Door") && !trashFactoryDoorTriggers[i].IsInRange(trashFactoryParkingStage))
            {
                trashFactoryDoorTriggers[i].enabled = false;
            }
        }
        // The percent display gets the same stages and trashcans, so its checks in Update see the
        // scene state gathered above.
        parkingPercentState.carTarget = carTarget;
        parkingPercentState.carTargetTransform = carTarget.transform;
        parkingPercentState.parkingStopStages = parkingStages;
        parkingPercentState.trashFactoryParkingStage = trashFactoryParkingStage;
        parkingPercentState.trashcans = carTarget.trashmaster.trashcans;
        // The direction arrow and the task list are optional, and each is wired only when present.
        if (missionDirectArrow!= null)
        {
            missionDirectArrow.missionList = parkingStages;
            missionDirectArrow.carTargetTransform = carTarget.transform;
        }
        taskArrowListControl = carTarget.taskArrowListControl;
        if( taskArrowListControl != null )
        {
            taskArrowListControl.trashcans = carTarget.trashmaster.trashcans;
            taskArrowListControl.trashFactoryParkingStage = trashFactoryParkingStage;
            taskArrowListControl.Hide();
        }

        winMenu.Init();
        overMenu.Init();
        stopMenu.Init();
        
    }

    /// <summary>
    /// Asks every door trigger found in Start to show its arrow.
    /// </summary>
    public void ShowTrashFactoryArrow()
    {
        Debug.Log("ShowTrashFactoryArrow");
        for (int i = 0; i < trashFactoryDoorTriggers.Length; i++)
        {
            trashFactoryDoorTriggers[i].ShowArrow() ;
        }
    }
	
	public void ChangeView()
	{
		carTarget.NextCameraView(1);
	}
	
	private void SetShiftGear(int index)
	{
		// IndexOf returns -1 when a motor value is missing from shiftGearMotorList, so negative
		// indices fall back to gear 0.
		if(index < 0)
		{
			index = 0;
		}
		shiftGearButtonCurrentState = index;
		// Gear 0 keeps the gear button drawn as pressed; any other gear releases it.
		if(shiftGearButtonCurrentState == 0)
		{
			shiftGearButtonDownControl.buttonDownFlag = true;
		}else{
			shiftGearButtonDownControl.buttonDownFlag = false;
		}
	}
	
	public void OnShiftGearButtonDown()
	{
		shiftGearButtonRawImage.color = buttonDownColor;
	}
	
	public void OnShiftGearButtonUp()
	{
		shiftGearButtonRawImage.color = buttonUpColor;
	}
	
	public void OnChangeGears(UnityEngine.UI.Button evt)
	{
		if (loopGearState) {
			// Wraps round: with three states, state 2 becomes 3 % 3 = 0.
			shiftGearButtonCurrentState ++;
			shiftGearButtonCurrentState = shiftGearButtonCurrentState % shiftGearButtonStateCount;
		} else {
			//find index from button list
			shiftGearButtonCurrentState = shiftGearButtonList.IndexOf(evt);
		}
		// In list mode a button that is not in the list gives -1, which SetShiftGear turns into 0.
		SetShiftGear (shiftGearButtonCurrentState);
	}
	
	public void OnGasDown()
	{
		// Gas is ignored while the trashmaster is busy with an action.
		if(carTarget.trashmaster.inActionState)
		{
			return;
		}
		gasButtonRawImage.color = buttonDownColor;
		carTarget.SetMotorDirection(shiftGearMotorList[shiftGearButtonCurrentState]);
		// Dropping the brake torque lets the motor move the car; OnGasUp restores a brake torque.
		carTarget.SetBrakeTorque(0);
		if(!isMotoSoundPlaying)
		{
			carTarget.motoSound.Play();
			isMotoSoundPlaying = true;
		}
		gasDownState = true;
		gasButtonDownControl.buttonDownFlag = gasDownState;
	}
	
	public void OnGasUp()
	{
		gasDownState = false;
		gasButtonDownControl.buttonDownFlag = gasDownState;
		// Releasing gas while the brake is still held keeps full braking; otherwise the normal
		// resting torque applies.
		if(brakeDownState)
		{
			carTarget.SetBrakeTorque(carTarget.brakeCarBrakeToque);
		}else{
			carTarget.SetBrakeTorque(carTarget.normalCarBreakToque);
		}
		gasButtonRawImage.color = buttonUpColor;
		carTarget.SetMotorDirection(0);
	}

	public void OnBreakDown()
	{
		brakeDownState = true;
		brakeButtonDownControl.buttonDownFlag = brakeDownState;
		carTarget.SetBrakeTorque(carTarget.brakeCarBrakeToque);
		brakeButtonRawImage.color = buttonDownColor;
	}
	
	public void OnBreakUp()
	{
		brakeDownState = false;
		brakeButtonDownControl.buttonDownFlag = brakeDownState;
		// Releasing the brake while gas is held leaves no brake torque, so the car keeps driving.
		if(gasDownState)
		{
			carTarget.SetBrakeTorque(0);
		}else{
			carTarget.SetBrakeTorque(carTarget.normalCarBreakToque);
		}
		brakeButtonRawImage.color = buttonUpColor;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// An expired timer or the game-over flag opens the game-over menu once; its Show sets
		// isGameOver and isStop, which stop the music and the timer on later frames.
		if( (GameData.gameTime <= 0 ) ||  GameData.isGameOver )
		{
			if(! overMenu.isOn)
			{
				overMenu.Show();
			}
		}
		if(GameData.isGameOver)
		{
			bgmSound.Stop();
		}


        if (GameData.isWin)
        {
            bgmSound.Stop();
			// The delay counts down only while it is positive, so InstantiateWinMenu fires once,
			// on the frame it first reaches zero.
			if(showWinMenuDelayTimeLeft > 0)
			{
				showWinMenuDelayTimeLeft -= Time.deltaTime;
				if(showWinMenuDelayTimeLeft <= 0)
				{
					InstantiateWinMenu();
				}
			}
        }
		if(!GameData.isStop)
        {
			GameData.gameTime -= Time.deltaTime;
			// The display truncates and clamps: 12.7 seconds shows 12, and a negative remainder
			// shows 0.
			int shownTime = (int)GameData.gameTime;
			if( shownTime <= 0 )
			{
				shownTime = 0;
			}
        	timeText.FreshTime(shownTime);
		}

		
		// Maps the pan angle to steering, so an angle of 175 gives -0.5 × maxSteer. On PC,
		// CheckPcControl steers again later in the same frame and its value replaces this one.
		carTarget.SteerAngle(-(pan.angle/350.0f)*carTarget.maxSteer);
		//PC Control
        if (GameData.isPC && !GameData.isGameOver)
		{
			CheckPcControl();
		}
		
        if ( GameData.isGameOver )
        {
            parkingPercentState.Hide();  
        }
        
        // The targeting UI is updated only while the trashmaster is idle and the level is not yet
        // won.
        if (! carTarget.trashmaster.inActionState && ! carTarget.trashmaster.inCollectingTrashState && !GameData.isWin )
        {
            // CheckMissionComplete runs first and so refreshes the mission counter every frame.
            // Once all trashcans are cleared, an unfinished stop stage under the car shows its own
            // progress.
            if( CheckMissionComplete() && carTarget.currentStopStage != null && ! carTarget.currentStopStage.ISComplete )
            {
                percent = carTarget.currentStopStage.Percent;
                SetNearTargetState(percent);
            }else
            {
                // Otherwise the percent display decides: when CheckTrashcan is false, a near
                // target shows 0 percent, and anything else switches to the direction arrows.
                if (!parkingPercentState.CheckTrashcan())
                {
                    if (parkingPercentState.CheckShowPercent())
                    {
                        SetNearTargetState(0.0f);
                    }
                    else
                    {
                        SetFarTargetState();
                    }
                }
            }
        }
	}

    /// <summary>
    /// Near state: shows the parking percent and hides both guidance arrows.
    /// </summary>
    public void SetNearTargetState(float percentValue)
    {
        parkingPercentState.SetPercent( percentValue );
        if (missionDirectArrow != null)
        {
            missionDirectArrow.Hide();
        }
        if (taskArrowListControl != null)
        {
            taskArrowListControl.Hide();
        }
    }

    public void SetFarTargetState()
    {
         parkingPercentState.Hide();
        // While the trashmaster is acting, collecting or clearing, only the percent display is
        // hidden and the arrows are left as they are.
        if( carTarget.trashmaster.inActionState || carTarget.trashmaster.inCollectingTrashState  || carTarget.trashmaster.inClearTrashState  )
        {
            return;
        }
        if    (missionDirectArrow != null)
        {
            missionDirectArrow.Show();
        }
        if (taskArrowListControl != null)
        {
            //if no find parking stage , don't show list.
            if( ( ! carTarget.inTrashFactoryArea ) || ( carTarget.inTrashFactoryArea && trashFactoryParkingStage == null) )
            {
                taskArrowListControl.Show();
            }else
            {
                taskArrowListControl.Hide();
            }
        }
    }

    public void CheckPcControl()
    {
        // Keyboard steering uses the Horizontal axis, from -1 to 1, scaled by maxSteer.
        carTarget.SteerAngle(Input.GetAxis("Horizontal") * carTarget.maxSteer);
        if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W) )
        {
            // Up or W selects the gear whose motor value is 1 before pressing gas; Down or S
            // selects the gear with -1.
            SetShiftGear(  shiftGearMotorList.IndexOf(1) ) ;
            OnGasDown();
        }
        if(Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.W) )
        {
            OnGasUp();
        }
        if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S) )
        {
            SetShiftGear(  shiftGearMotorList.IndexOf(-1) ) ;
            OnGasDown();
        }
        if(Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.S) )
        {
            OnGasUp();
        }
 
        if(Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift) )
        {
            OnBreakDown();
        }
        if(Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift) )
        {
            OnBreakUp();
        }
    }

    /// <summary>
    /// Counts the cleared trashcans and pushes the count to missionInfo; an empty trashcan list
    /// returns true.
    /// </summary>
    public bool CheckMissionComplete()
    {
        currentCompleteCount = 0;
        for (int i = 0; i < trashcans.Count; i++)
        {
            if (trashcans[i].HasClear)
            {
                currentCompleteCount += 1;
            }
        }
        missionInfo.FreshComplete(currentCompleteCount);
        if (currentCompleteCount == trashcans.Count)
        {
            return true;
        }
        return false;
    }

    public void CheckGameWin()
    {
        if (GameData.isWin == false && CheckMissionComplete())
        {
            // A win also needs the factory stage to be complete when the scene has one.
            if(trashFactoryParkingStage == null || ( trashFactoryParkingStage != null &&  trashFactoryParkingStage.ISComplete  ))
            {
                GameWin();
            }
        }
    }

	public void GameWin()
	{

        Debug.Log("Gamewin 1");
		
		// Repeat calls return here, so the win delay is not restarted.
		if(GameData.isWin)
		{
			return;
		}

        Debug.Log("Gamewin 2 Left Time " + GameData.gameTime + " Total : " + GameData.GetGameTime(GameData.currentLevel));
        // isStop freezes the timer in Update, and the win menu appears after showWinMenuDelayTime
        // seconds through the countdown there.
        GameData.isStop = true;
        GameData.isWin = true;
        ToggleControlButtonEnable(false);

        showWinMenuDelayTimeLeft = showWinMenuDelayTime;
	}

    public void InstantiateWinMenu()
    {

		ZallalinSDKManager.InstantiateOpenInterstitialAds( );
        winMenu.Show();
    }

    public void ToggleControlButtonEnable(bool flagValue)
    {
        // Only the Button components are toggled, so the buttons stay visible but stop reacting.
        gasButton.enabled = flagValue;
        brakeButton.enabled = flagValue;
        stopButton.enabled = flagValue;
		for( int i = 0 ; i < shiftGearButtonList.Count; i++ )
		{
			shiftGearButtonList[i].enabled = flagValue;
		}
        
    }

    /// <summary>
    /// Returns the nearest trashcan that is not yet cleared, measured on the ground plane; if every
    /// trashcan is cleared it returns null and the distance stays float.MaxValue.
    /// </summary>
    public TrashcanControl SearchTargetTrash(Vector3 sourcePosition, out float currentTranshcanMinDistance)
    {
        TrashcanControl searchTrashcan = null;
        currentTranshcanMinDistance = float.MaxValue;
        Vector3 sourceToTranshcanVector = Vector3.zero;
        for (int i = 0; i < trashcans.Count; i++)
        {
            if (trashcans[i].HasClear)
            {
                continue;
            }
            sourceToTranshcanVector = sourcePosition -  trashcans[i].transform.position;
            // Height is ignored: a source at (0,5,0) and a trashcan at (3,0,4) give (-3,0,-4), a
            // distance of 5.
            sourceToTranshcanVector.y = 0;
            if (currentTranshcanMinDistance > sourceToTranshcanVector.magnitude)
            {
                currentTranshcanMinDistance = sourceToTranshcanVector.magnitude;
                searchTrashcan = trashcans[i];
            }
        }
        return searchTrashcan;

    }
	
}
