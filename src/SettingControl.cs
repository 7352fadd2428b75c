/*
 * Drives the sound and music settings panel. It reflects the on/off flags held in GameData by
 * scaling paired on/off icons, applies the music flag and volume to the background AudioSource,
 * and saves each change to PlayerPrefs. Init only reads those flags, so it must run after GameData
 * has been filled from PlayerPrefs. Show and Hide play the panel tweens and use a delayed callback
 * to clear the tweening flag.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class SettingControl : MonoBehaviour {

    public RectTransform soundOn;
    public RectTransform soundOff;
    public RectTransform BgmOn;
    public RectTransform BgmOff;


    public AudioSource bgMusic;

    public bool inTweeningState;
    public bool inShowState;

    public float tweenButtonPositionDuration = 0.2f;
    public void Init()
    {
        // Initializes DOTween without recycling tweens by default, with safe mode on and only
        // errors logged.
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
        SetPointer(true);
        SetPointer(false);
        bgMusic.mute = !GameData.isOnBgm;
        bgMusic.volume = GameData.bgmValue;
        bgMusic.Play();
    }
    private void SetPointer(bool isSound)
    {
        //音効
        if (isSound)
        {
            // Scale one shows an icon and scale zero hides it, so exactly one icon of each pair is
            // visible.
            if (GameData.isOnSound)
            {
                soundOn.localScale = Vector3.one;
                soundOff.localScale = Vector3.zero;
            }
            else
            {
                soundOn.localScale = Vector3.zero;
                soundOff.localScale = Vector3.one;
            }         
        }
        else
        {
            if (GameData.isOnBgm)
            {
                BgmOn.localScale = Vector3.one;
                BgmOff.localScale = Vector3.zero;
            }
            else
            {
                BgmOn.localScale = Vector3.zero;
                BgmOff.localScale = Vector3.one;
            }
            bgMusic.mute = !GameData.isOnBgm;
            bgMusic.volume = GameData.bgmValue;
        }
    }
    private void SaveBgmSetting()
    {
        if (GameData.isOnBgm)
        {
            // Stores the value plus 1 when on. With bgmValue at 1, the key holds 2 when on and 1
            // when off, and reading it back treats anything above 1.001 as on.
            PlayerPrefs.SetFloat("BgmValue", GameData.bgmValue + 1f);
        }
        else
        {
            PlayerPrefs.SetFloat("BgmValue", GameData.bgmValue);
        }
    }
    private void SaveSoundSetting()
    {
        if (GameData.isOnSound)
        {
            PlayerPrefs.SetFloat("SoundValue", GameData.soundValue + 1f);
        }
        else
        {
            PlayerPrefs.SetFloat("SoundValue", GameData.soundValue);
        }
    }
    
    public void SetSoundStateOn()
    {
        GameData.SetSound(true);
        SetPointer(true);
        SaveSoundSetting();
    }
    public void SetSoundStateOff()
    {
        GameData.SetSound(false);
        SetPointer(true);
        SaveSoundSetting();
    }
    public void SetBGMStateOn()
    {
        GameData.isOnBgm = true;
        bgMusic.mute = !GameData.isOnBgm;
        SetPointer(false);
        SaveBgmSetting();
    }
    public void SetBGMStateOff()
    {
        GameData.isOnBgm = false;
        bgMusic.mute = !GameData.isOnBgm;
        SetPointer(false);
        SaveBgmSetting();
    }

    public void Toggle()
    {
        if (inShowState)
            Hide();
        else
            Show();
    }

    public List<System.Action> messionList = new List<System.Action>();
    public void Show()
    {
        // A Show request made while the panel is still tweening is dropped rather than queued.
        if (inTweeningState)
            return;
        inTweeningState = true;
        inShowState = true;
        // The true argument makes the delay ignore Time.timeScale, so the flag clears even while
        // the game is paused.
        DOVirtual.DelayedCall(tweenButtonPositionDuration, EndTween, true);
        UITween.ShowTween("Setting");

    }

    public void Hide()
    {
        inTweeningState = true;
        inShowState = false;
        UITween.HideTween("Setting");
        DOVirtual.DelayedCall(tweenButtonPositionDuration, EndTween, true);
    }

    public void EndTween()
    {
        inTweeningState = false;

    }

}
