/*
 * Sets up the start screen. On Start it registers itself with the SDK manager instance, loads the
 * saved sound and music flags into GameData, and wires the share, help and more-games buttons.
 * Only then does it initialize the settings panel, which reads those flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartSurfaceControl : MonoBehaviour
{

    public Button b_MoreGame;
    public Button b_shareFacebook;
    public Button b_ShareTwitter;
    public Button b_Help;

    public SettingControl setting;

    public GameObject admobInstitialAd;


    // Use this for initialization
    void Start()
    {
        ZallalinSDKManager.GetInstance().startSurfaceControl = this;
        ReadPlayerPrefs();
        b_MoreGame.onClick.AddListener(GameData.MoreGames);
        b_shareFacebook.onClick.AddListener(GameData.ShareFaceBook);
        b_ShareTwitter.onClick.AddListener(GameData.ShareTwitter);
        b_Help.onClick.AddListener(GameData.OnHelp);
        setting.Init();
    }
    // Update is called once per frame
    void Update()
    {
        // On Android the back button is reported as Escape, so pressing it here quits.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            GameData.Quit();
        }
    }


    public void StartGame()
    {
        GameData.LoadChooseLevel();
    }
    private void ReadPlayerPrefs()
    {
        if (Application.systemLanguage == SystemLanguage.English)
        {
            GameData.isEnglisgVersion = true;
        }
        else
        {
            GameData.isEnglisgVersion = true; 
        }
        // A missing key defaults to 2, which reads as on; the settings panel saves 2 for on and 1
        // for off.
        float sv = PlayerPrefs.GetFloat("SoundValue", 2);
        if (sv > 1.001f)
        {
            GameData.isOnSound = true;
        }
        else
        {
            GameData.isOnSound = false;
        }
        GameData.soundValue = 1f;

        float bv = PlayerPrefs.GetFloat("BgmValue", 2);
        if (bv > 1.001f)
        {
            GameData.isOnBgm = true;
        }
        else
        {
            GameData.isOnBgm = false;
        }
        GameData.bgmValue = 1f;
    }
}
