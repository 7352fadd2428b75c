/*
 * Pause menu. Start wires the buttons to GameData actions, Show pauses the game and plays the
 * pause and house-ad tweens, and Hide reverses both. Pausing sets TimeManager.scale to 0 and sets
 * GameData.isStop, which physicStop watches to freeze rigidbodies. Init runs on the first Show
 * unless another caller has already run it.
 */
using UnityEngine;
using UnityEngine.UI;
public class StopMenu : MonoBehaviour {


    public Button continueButton;
    public Button chooseButton;
    public Button retryButton;
    public Button menuButton;
    public Button moreGames;
    public UITween moreGamesUITween;
    public Button removeAds;
    public UITween removeAdsUITween;
    public Transform[] removeAdsAdjustTransforms;
    public Vector3[] removeAdsAdjustOffsets;
    public Button shareFaceBook;
    public Button shareTwitter;

    public bool inShowState;

    bool initFlag = true;
	// Use this for initialization
	void Start () {
        continueButton.onClick.AddListener(Hide);
        chooseButton.onClick.AddListener(GameData.LoadChooseLevelWithShowAds);
        retryButton.onClick.AddListener(GameData.TryAgain);
        menuButton.onClick.AddListener(GameData.LoadStartSurfaceWithShowAds);

        moreGames.onClick.AddListener(GameData.MoreGames);
        removeAds.onClick.AddListener(GameData.OnRemoveAds);
        shareFaceBook.onClick.AddListener(GameData.ShareFaceBook);
        shareTwitter.onClick.AddListener(GameData.ShareTwitter);
	}

    public void Init()
    {
        ZallalinSDKManager.GetInstance().stopMenu = this;
        inShowState = false;
        initFlag = false;
        UITween.HideTween("HouseAd");
    }

    public void Show()
    {
        if (initFlag)
        {
            initFlag = false;
            Init();
        }
        // The isStop and inShowState checks keep a second Show from pausing twice or replaying the
        // tweens while the game is already stopped.
        if (!GameData.isStop && !inShowState)
        { 
            UITween.ShowTween("HouseAd");
            inShowState = true;
            TimeManager.scale = 0;
            GameData.isStop = true;

            ShowButton();
        }
    }
    private void ShowButton()
    {
        UITween.ShowTween("Pause");
    }
    private void HideButton()
    {
        UITween.HideTween("Pause");
    }
    public void Hide()
    {
        if (inShowState)
        {
            UITween.HideTween("HouseAd");
            inShowState = false;
            HideButton();
            TimeManager.scale = 1f;
            GameData.isStop = false;
        }

    }

    /// <summary>
    /// Hides the remove-ads button and centres the more-games button. It zeroes the button's x
    /// position and the x of its tween's start, target and hide positions, so later show and hide
    /// tweens keep it centred.
    /// </summary>
    public void HideRemoveAdsButton()
    {
        removeAds.gameObject.SetActive(false);
        RectTransform rt = moreGames.gameObject.GetComponent<RectTransform>();
        rt.localPosition = new Vector3(0, rt.localPosition.y, rt.localPosition.z);
        moreGamesUITween.showStartPosition.x = 0;
        moreGamesUITween.showTargetPosition.x = 0;
        moreGamesUITween.hidePosition.x = 0;
    }
}
