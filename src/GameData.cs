/*
 * Holds static game state: sound and music settings, pause and end flags, remaining game time and
 * the current level. It also offers scene loading and SDK calls for UI buttons. Per-level timing
 * comes from a LevelTimeManager created on first use from the "TimeManager" resource and kept
 * across scene loads, so each timing getter calls CheckTimeManager first.
 */
using UnityEngine;


public class GameData : MonoBehaviour {
	public static LevelTimeManager timeManager;
    
	public static bool			isOnSound						= true;
	public static bool 			isOnBgm 						= true;
	public static float 		soundValue						= 1f;
	public static float 		bgmValue 						= 1f;
	
	private static bool 		_isPc							= false;
	private static bool 		_checkPlatform					= true;

	public static bool			isStop							= false;
    public static float			gameTime						= 30f;
	public static bool			isGameOver						= false;
	public static bool 			isWin 							= false;
	
	public static int			winGold							= 20;
	public static int			winGilver						= 10;
	public static int			winCopper						= 5;
	
	public static int			currentLevel					= 1;
	
	/// <summary>
	/// The platform is checked on first read and cached; Windows and macOS editors, players and web
	/// players count as PC.
	/// </summary>
	public static bool 			isPC
	{
		get
		{
			if(_checkPlatform)
			{
				if(Application.platform == RuntimePlatform.WindowsEditor ||
                        Application.platform == RuntimePlatform.WindowsPlayer || 
                        Application.platform == RuntimePlatform.WindowsWebPlayer || 
                        Application.platform == RuntimePlatform.OSXEditor ||
                        Application.platform == RuntimePlatform.OSXPlayer ||
                        Application.platform == RuntimePlatform.OSXWebPlayer )
                {
					_isPc = true;
				}
				else
				{
					_isPc = false;
				}
				
				_checkPlatform = false;
			}
						
			return _isPc;
		}
	}
	
	public static bool			isEnglisgVersion				= false;

    // LevelManager
	public static int 			totalLevel{ get{ CheckTimeManager(); return timeManager.gameTimeArray.Length; } }
	public static bool 			isDebugVersioin { get{ CheckTimeManager(); return timeManager.debugVersion; } }

	/// <summary>
	/// The first call instantiates the prefab and marks it DontDestroyOnLoad, so later scenes reuse
	/// that instance rather than creating another.
	/// </summary>
	public static void CheckTimeManager()
	{
		if(timeManager == null)
		{
			timeManager = ((GameObject)Instantiate(Resources.Load("TimeManager"))).GetComponent<LevelTimeManager>();	
			DontDestroyOnLoad(timeManager.gameObject);
		}
	}

	public static float GetGameTime(int i = 0)
	{
		CheckTimeManager();	
		return timeManager.GetGameTime(i);
	}
	public static int GetGameWinGoldTime(int i = 0)
	{
		CheckTimeManager();	
		return timeManager.GetGameWinGoldTime(i);
	}

	public static int GetGameWinGilverTime(int i = 0)
	{
		CheckTimeManager();	
		return timeManager.GetGameWinGilverTime(i);
	}

	public static int GetGameWinCopperTime(int i = 0)
	{
		CheckTimeManager();	
		return timeManager.GetGameWinCopperTime(i);	
	}
	
	public static float 		actionTimeAdded					= 10f;

	public static float[] 		gameTimeArray					= new float[] { 60f, 60f, 60f, 60f, 60f, 120f, 120f, 120f, 120f, 120f, 180f, 180f, 180f, 180f, 180f, 250f, 250f, 250f, 250f, 280f };
	public static int[]			gameWinGoldTimeArrary			= new int[] { 40, 40, 40, 40, 40, 50, 50, 50, 50, 50, 65, 65, 65, 65, 65, 80, 80, 80, 80, 80 };
	public static int[]			gameWinGilverTimeArray			= new int[] { 20, 20, 20, 20, 20, 35, 35, 35, 35, 35, 50, 50, 50, 50, 50, 65, 65, 65, 65, 65 };
	public static int[]			gameWinCopperTimeArray			= new int[] { 10, 10, 10, 10, 10, 20, 20, 20, 20, 20, 30, 30, 30, 30, 30, 40, 40, 40, 40, 40 };

	void Start () {
	}


	void Update () {
	}
	
	/// <summary>
	/// Clears only the pause and end flags; gameTime and currentLevel keep their values.
	/// </summary>
	public static void Reset()
	{
		isGameOver = false;
		isStop = false;
		isWin = false;
	}
	
	public static void SetSound(bool isOn)
	{
		isOnSound = isOn;
	}
	
	public static void LoadLevelAdditive()
	{		
		Application.LoadLevelAdditive("Level" + currentLevel.ToString());
	}
	
	/// <summary>
	/// Loads "City" and passes LoadLevelAdditive as the callback, which adds "Level" plus the level
	/// number; currentLevel 3 adds "Level3".
	/// </summary>
	public static void LoadLevel()
	{
		Loading.LoadScene("City", LoadingType.Async, LoadLevelAdditive, 0.5f,true);
	}
	
	public static void Rate()
	{
		Debug.Log("Rate");
	}
	
	public static void LoadChooseLevel()
	{
		Loading.LoadScene("ChooseLevel",LoadingType.Normal,null,0,false);
	}
	
	/// <summary>
	/// The WithShowAds variants differ from their plain versions only in the last two LoadScene
	/// arguments.
	/// </summary>
	public static void LoadChooseLevelWithShowAds()
	{
		Loading.LoadScene("ChooseLevel",LoadingType.Normal,null,0.5f,true);
	}
	
	public static void LoadStartSurface()
	{
		Loading.LoadScene("StartSurface",LoadingType.Normal,null,0,false);
	}
	
	public static void LoadStartSurfaceWithShowAds()
	{
		Loading.LoadScene("StartSurface",LoadingType.Normal,null,0.5f,true);
	}
	
	public static void OnHelp()
	{
		Loading.LoadScene("Help",LoadingType.Normal,null,0,false);
	}
	
	public static void Quit()
	{
		Application.Quit();
	}
	
	/// <summary>
	/// Flags are cleared before reloading so the new run does not start as over or paused.
	/// </summary>
	public static void TryAgain()
	{
		Reset();
		LoadLevel();
	}
	
	public static void OnRemoveAds()
	{
		Debug.Log("Remove Ads");
		
		ZallalinSDKManager.OnRemoveAds();
	}
	
	public static void ShareFaceBook()
	{
		ZallalinSDKManager.ShareFaceBook();
	}
	
	public static void ShareTwitter()
	{
		ZallalinSDKManager.ShareTwitter();
	}
	
	public static void MoreGames()
	{
		ZallalinSDKManager.MoreGames();
	}

	
	private static float maxFloatEqualOffset = 0.001f;
	
	/// <summary>
	/// Strict tolerance: 1.0005 and 1.0 differ by 0.0005 and count as equal, while a difference of
	/// 0.002 does not.
	/// </summary>
	public static bool FloatEquals(float a,float b)
	{
		if(Mathf.Abs(a - b) < maxFloatEqualOffset)
		{
			return true;
		}
		
		return false;
	}
	

}
