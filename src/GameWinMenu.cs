/*
 * Win panel that GameMain opens after its win delay. Show plays the panel tweens, and after
 * showMenuTweenDuration ShowStar reveals up to three stars, schedules ShowButton after the last
 * one and saves the grade. Stars and grade both compare GameData.gameTime, the seconds left,
 * against winGold, winGilver and winCopper, so more time left gives a better result. Init wires
 * the buttons and registers the menu on the SDK manager instance.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using WelbeVel.Rateme;

public class GameWinMenu : MonoBehaviour
{
    public AudioSource starSound;
    public AudioSource winSound;
    public float starTweenTime = 0.25f;
    public float startIntervalDelayTime = 0.2f;
    public float totalDelayTime = 0;
    public float showMenuTweenDuration = 0.2f;
    public Button nextButton;
    public Button retryButton;
    public Button menuButton;
    public Button chooseButton;

    public Button moreGames;
    public UITween moreGamesUITween;
    public Button removeAds;
    public UITween removeAdsUITween;
    public Transform[] removeAdsAdjustTransforms;
    public Vector3[] removeAdsAdjustOffsets;

	public Button shareFaceBook;
	public Button shareTwitter;

    /// <summary>
    /// Guards ShowButton so the buttons and the win sound are shown only once per menu instance.
    /// </summary>
    public bool hasShowButton = false;

    void SaveGrade()
    {
        // Grade 3 to 0 from the time left: with thresholds of 60, 40 and 20, a gameTime of 45
        // gives grade 2 and a gameTime of 10 gives grade 0.
        int grade = 0;
        if (GameData.gameTime >= GameData.winGold)
        {
            grade = 3;
        }else if (GameData.gameTime >= GameData.winGilver)
        {
            grade = 2;
        }else if (GameData.gameTime >= GameData.winCopper)
        {
            grade = 1;
        }else
        {
            grade = 0;
        }
        if(GameData.isDebugVersioin )
        {
            // The best grade per level is kept under "Level"+n, or "DebugLevel"+n in debug builds.
            // The -1 default means the first result, even grade 0, is stored, and later results
            // replace it only if they are strictly better.
            if(  grade > PlayerPrefs.GetInt("DebugLevel" + GameData.currentLevel.ToString() , -1 ) )
            {
                PlayerPrefs.SetInt("DebugLevel" + GameData.currentLevel.ToString() ,  grade );
            }
        }else
        {
            if(  grade > PlayerPrefs.GetInt("Level" +GameData.currentLevel.ToString() , -1 ) )
            {
                PlayerPrefs.SetInt("Level" + GameData.currentLevel.ToString(),  grade );
            }
        }
    }
   

    public void Init()
    {
        nextButton.onClick.AddListener(OnNextLevel);
        chooseButton.onClick.AddListener(GameData.LoadChooseLevelWithShowAds);
        retryButton.onClick.AddListener(GameData.TryAgain);
        menuButton.onClick.AddListener(GameData.LoadStartSurfaceWithShowAds);
        moreGames.onClick.AddListener(GameData.MoreGames);
        removeAds.onClick.AddListener(GameData.OnRemoveAds);
        shareFaceBook.onClick.AddListener(GameData.ShareFaceBook);
		shareTwitter.onClick.AddListener(GameData.ShareTwitter);
        ZallalinSDKManager.GetInstance().winMenu = this;
    }
	// Update is called once per frame
	void Update ()
	{
    }

    public void Show()
    {
        UITween.ShowTween("HouseAd");
        UITween.ShowTween("WinMenu");
        // DOTween's DelayedCall runs ShowStar once the panel tween has had time to play.
        DOVirtual.DelayedCall(showMenuTweenDuration, ShowStar);
    }
    public void ShowStar()
    {
        totalDelayTime = 0;
        // With the defaults of 0.2 and 0.25, gold shows star 1 at once, star 2 at 0.2, star 3 at
        // 0.4 and the buttons at 0.65 seconds. Silver shows the buttons at 0.45, copper at 0.25,
        // and no star shows them at once.
        if (GameData.gameTime >= GameData.winGold)
        {
            PlayStar1();
            totalDelayTime += startIntervalDelayTime;
            DOVirtual.DelayedCall(totalDelayTime, PlayStar2);
            totalDelayTime += startIntervalDelayTime;
            DOVirtual.DelayedCall(totalDelayTime, PlayStar3);
            totalDelayTime += starTweenTime;
        }
        else if (GameData.gameTime >= GameData.winGilver)
        {
            PlayStar1();
            totalDelayTime += startIntervalDelayTime;
            DOVirtual.DelayedCall(totalDelayTime, PlayStar2);
            totalDelayTime += starTweenTime;
        }
        else if (GameData.gameTime >= GameData.winCopper)
        {
            PlayStar1();
            totalDelayTime += starTweenTime;
        }
        else
        {
            totalDelayTime = 0;
        }
        DOVirtual.DelayedCall( totalDelayTime, ShowButton );
        // The grade is saved right away, without waiting for the delayed star and button calls.
        SaveGrade();
    }

    public void ShowButton()
    {
        if (hasShowButton)
        {
            return;
        }
        hasShowButton = true;
        // The "Win" button tween is shown from the rating handler's callback, after it handles the
        // level completion.
        RatemeLevelHandler.GetInstance().CompleteLevel(GameData.currentLevel.ToString(), delegate() 
        {
            UITween.ShowTween("Win");
        });
        if (GameData.isOnBgm)
        {
            // The win jingle follows the music toggle and volume, not the sound-effect ones.
            winSound.volume = GameData.bgmValue;
            winSound.Play();
        }
    }

    public void OnNextLevel()
    {
        // Disabled at once so a second tap cannot advance the level twice.
        nextButton.enabled = false;
        GameData.currentLevel++;
        // After the last level the player returns to level selection instead of loading a new
        // level.
        if (GameData.currentLevel > GameData.totalLevel)
        {
            GameData.LoadChooseLevelWithShowAds();
        }else{
            GameData.Reset();
            GameData.LoadLevel();
        }
        
    }

    public void PlayStar1()
    {
        UITween.ShowTween("Star1");
        playStarSountEffect1();
    }

    public void PlayStar2()
    {
        UITween.ShowTween("Star2");
        playStarSountEffect2();
    }

    public void PlayStar3()
    {
        UITween.ShowTween("Star3");
        playStarSountEffect3();
    }
    public void playStarSountEffect1()
    {
        if (GameData.isOnSound)
        {
            // Each star restarts the same AudioSource, with the pitch rising from 1.0 to 1.2 to
            // 1.6 over the three stars.
            starSound.pitch = 1.0f;
            starSound.volume = GameData.soundValue;
            starSound.Stop();
            starSound.Play();
        }
    }
	

    public void playStarSountEffect2()
    {
        if (GameData.isOnSound)
        {
            starSound.pitch = 1.2f;
            starSound.volume = GameData.soundValue;
            starSound.Stop();
            starSound.Play();
        }
    }

    public void playStarSountEffect3()
    {
        if (GameData.isOnSound)
        {
            starSound.pitch = 1.6f;
            starSound.volume = GameData.soundValue;
            starSound.Stop();
            starSound.Play();
        }
    }

    public void HideRemoveAdsButton()
    {
        // With remove-ads hidden, more-games is centred at x 0 and its tween positions are set to
        // match, so later tweens keep it there.
        removeAds.gameObject.SetActive(false);
        RectTransform moreGamesRectTransform = moreGames.gameObject.GetComponent<RectTransform>();
        moreGamesRectTransform.localPosition = new Vector3(0, moreGamesRectTransform.localPosition.y, moreGamesRectTransform.localPosition.z);
        moreGamesUITween.showStartPosition.x = 0;
        moreGamesUITween.showTargetPosition.x = 0;
        moreGamesUITween.hidePosition.x = 0;
    }
}
