/*
 * Keeps a row of page-indicator dots in step with pageSelect.nowPage: Start lights the dot for the
 * starting page, and Update swaps sprites whenever the page changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class DotsControl : MonoBehaviour {
	public PageSelect	pageSelect;
	public int	oldIndex;
	public Sprite	lightDotSprite;
	public Sprite	darkDotSprite;
	public Image[]	dots;


	// Use this for initialization
	void Start () {
		InitDots (pageSelect.nowPage);
	}
	
	// Update is called once per frame
	void Update () {
		if(oldIndex!=pageSelect.nowPage)
		{
			FreshLightDots(pageSelect.nowPage);
		}
	}

	/// <summary>
	/// Indices wrap by the dot count, so with 3 dots page 4 lights dot 1; only the previous dot and
	/// the new dot change.
	/// </summary>
	public void FreshLightDots(int targetIndex)
	{
		dots [oldIndex % dots.Length].sprite = darkDotSprite;
		dots [targetIndex % dots.Length].sprite = lightDotSprite;
		oldIndex	= targetIndex;
	}

	public void InitDots(int targetIndex)
	{
		for (int i = 0; i < dots.Length; i++) {
			if(i!=targetIndex)
			{
				dots [i].sprite = darkDotSprite;
			}else
			{
				dots [i].sprite = lightDotSprite;
			}
			dots [i].name+=" "+i;
		}
		oldIndex	= targetIndex;


	}
}
