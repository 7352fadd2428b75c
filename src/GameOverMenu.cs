/*
 * Game-over panel that GameMain opens when time runs out or GameData.isGameOver is set. Init wires
 * its buttons to GameData actions and registers the menu on the SDK manager instance. Show brakes
 * the car, sets the game-over and stop flags that halt GameMain's timer and music, and plays the
 * panel tweens and sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverMenu : MonoBehaviour
{

    public AudioSource gameOverSound;
    
    /// <summary>
    /// Set by Show; nothing in this class clears it.
    /// </summary>
    public bool isOn = false;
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
    private bool initFlag = true;
    // Use this for initialization
    public void Init()
    {
        // The SDK manager's GetInstance must return an object here, because its overMenu field is
        // assigned directly.
        chooseButton.onClick.AddListener(GameData.LoadChooseLevelWithShowAds);
        retryButton.onClick.AddListener(GameData.TryAgain);
        menuButton.onClick.AddListener(GameData.LoadStartSurfaceWithShowAds);
        moreGames.onClick.AddListener(GameData.MoreGames);
        removeAds.onClick.AddListener(GameData.OnRemoveAds);
        shareFaceBook.onClick.AddListener(GameData.ShareFaceBook);
        shareTwitter.onClick.AddListener(GameData.ShareTwitter);
        ZallalinSDKManager.GetInstance().overMenu = this;
        initFlag = false;
    }
	
    public void PlayGameOverSound()
    {
        // The sound follows the global sound toggle and volume and plays once without looping.
        if (GameData.isOnSound)
        {
            gameOverSound.volume = GameData.soundValue;
            gameOverSound.loop = false;
            gameOverSound.Play();
        }
    }

    public void Show()
    {
        // Show sets both flags, so only the first call does its work.
        if (this.isOn && GameData.isGameOver)
        {
            return;
        }

		ZallalinSDKManager.InstantiateOpenInterstitialAds();
        // Full brake torque holds the car in place once the round ends.
        GameMain.GetInstance().carTarget.SetBrakeTorque (GameMain.GetInstance().carTarget.brakeCarBrakeToque);

        this.isOn = true;
        GameData.isGameOver = true;
        GameData.isStop = true;
        UITween.ShowTween("HouseAd");
        ShowButton();
        PlayGameOverSound();
        Debug.Log("Show Game Over");
    }


    public void ShowButton()
    {
        UITween.ShowTween("Over");
    }
    public void Hide()
    {
        UITween.HideTween("Over");
        // Only isStop is cleared; isGameOver and isOn stay set.
        GameData.isStop = false;
    }
    public void HideRemoveAdsButton()
    {
        // With the remove-ads button gone, more-games is centred at x 0, and its tween positions
        // also get x 0 so the show and hide tweens keep it centred.
        removeAds.gameObject.SetActive(false);
        RectTransform moreGamesRectTransform = moreGames.gameObject.GetComponent<RectTransform>();
        moreGamesRectTransform.localPosition = new Vector3(0, moreGamesRectTransform.localPosition.y, moreGamesRectTransform.localPosition.z);
        moreGamesUITween.showStartPosition.x = 0;
        moreGamesUITween.showTargetPosition.x = 0;
        moreGamesUITween.hidePosition.x = 0;
    }

}
