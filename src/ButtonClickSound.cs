/*
 * Plays a click clip on button press at GameData's sound volume when GameData has sound switched
 * on. Reset picks up the Button on the same object in the editor, Start hooks OnClick to it, and
 * PlaySound sends clips through one shared AudioSource.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonClickSound : MonoBehaviour {

    public Button button;
    public AudioClip clip;
    /// <summary>
    /// The static source is created on first use and kept across scene loads, so every instance
    /// shares it and a new click replaces the clip already playing.
    /// </summary>
    private static AudioSource audioSource = null;
    void Reset()
    {
        button = gameObject.GetComponent<Button>();
    }
    void Start()
    {
        if (button != null)
        {
            button.onClick.AddListener(OnClick);
        }
    }
    #region Public Method
    public void OnClick()
    {
        if (GameData.isOnSound && clip != null)
        {
            PlaySound(clip,GameData.soundValue);
        }
    }
    public void PlaySound(AudioClip targetClip,float volume)
    {
        if (audioSource == null)
        {
            audioSource = new GameObject("ButtonClickSoundAudioSource").AddComponent<AudioSource>();
            DontDestroyOnLoad(audioSource.gameObject);
        }
        audioSource.volume = volume;
        audioSource.clip = targetClip;
        audioSource.Play();
    }
    #endregion
}
