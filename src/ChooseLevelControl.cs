/*
 * Level-select screen: it registers itself on the SDK manager instance, starts background music
 * from the saved settings and wires its buttons to GameData's scene and sharing calls.
 */
using UnityEngine;
using UnityEngine.UI;
public class ChooseLevelControl : MonoBehaviour
{
	public Button b_Goback;
	public Button b_MoreGame;
	public Button b_RemoveAds;
	public Button b_faceBook;
	public Button b_Twitter;

	public AudioSource bgMusic;
	
	public bool swopMoreGameWithRemoveAds = true;

	void Start()
	{
		ZallalinSDKManager.GetInstance().chooseLevelControl = this;

		bgMusic.mute = !GameData.isOnBgm;
		bgMusic.volume = GameData.bgmValue;
		bgMusic.Play();
		b_Goback.onClick.AddListener(GameData.LoadStartSurface);
		b_MoreGame.onClick.AddListener(GameData.MoreGames);
		b_RemoveAds.onClick.AddListener(GameData.OnRemoveAds);
		b_faceBook.onClick.AddListener(GameData.ShareFaceBook);
		b_Twitter.onClick.AddListener(GameData.ShareTwitter);
	}
	
	/// <summary>
	/// Locked buttons do nothing; the level is stored before loading because GameData builds the
	/// scene name from currentLevel.
	/// </summary>
	public void OnLevelButtonClick(LevelButtonControl evt)
	{
		if(!evt.lockFlag)
		{
			GameData.currentLevel = evt.level;
			GameData.LoadLevel();
		}	
	}
	
	public void HideRemoveAdsButton()
	{
		b_RemoveAds.gameObject.SetActive(false);
		
		if(swopMoreGameWithRemoveAds)
		{		
			// The more-games button takes the hidden button's place.
			b_MoreGame.transform.position = b_RemoveAds.transform.position;
		}
	}
	
}
