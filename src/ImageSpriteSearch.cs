/*
 * Editor tool that lists every active Image in the loaded scenes whose sprite matches a chosen
 * sprite or name.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class ImageSpriteSearch : MonoBehaviour {
	public string	searchName;
	public Sprite	searchTargetSprite;
	public List<Image>	resultImages=new List<Image>();// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	[ContextMenu("SearchImage")]
	public void SearchImage()
	{
		if(searchTargetSprite!=null)
		{
			searchName=searchTargetSprite.name;
		}

		resultImages.Clear();
		List<Image> tmpImageList	= GetImageList();

		for(int i=0;i<tmpImageList.Count;i++)
		{
			// Images with no sprite never match; the others match by the sprite or by its name.
			if(tmpImageList[i].sprite!=null&&(tmpImageList[i].sprite==searchTargetSprite||tmpImageList[i].sprite.name==searchName))
			{
				resultImages.Add(tmpImageList[i]);
			}
		}
	}

	public List<Image> GetImageList()
	{
		List<Image> tmpImageList=new List<Image>();
		tmpImageList.AddRange(FindObjectsOfType<Image>());

		return tmpImageList;
	}
}
