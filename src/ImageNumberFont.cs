/*
 * Turns a string into sprites, one per character, by looking each character up in a map keyed by
 * the first letter of each sprite's name.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
public class ImageNumberFont : MonoBehaviour {
	public List<Sprite>	sourceSpriteArray;

	public bool refreshSpriteArray=true;

	Dictionary<char,Sprite>	sourceSpriteDictionary=new Dictionary<char, Sprite>();
	// Use this for initialization
	void Start () {
		if(refreshSpriteArray)
		{
			UpdateSourceSpriteArray();
		}
	}
	
	[ContextMenu("UpdateSourceSpriteArray")]
	void UpdateSourceSpriteArray()
	{
		sourceSpriteDictionary.Clear();
		for(int i=0;i<sourceSpriteArray.Count;i++)
		{
			// When several sprites share a first letter, the earliest in the list wins, so the
			// sort order matters.
			if(!sourceSpriteDictionary.ContainsKey(sourceSpriteArray[i].name[0]))
			{
				sourceSpriteDictionary.Add(sourceSpriteArray[i].name[0],sourceSpriteArray[i]);
			}
		}
	}

	[ContextMenu("SortNumberSprite")]
	public void SortNumberSprite()
	{
		sourceSpriteArray.Sort(delegate(Sprite a, Sprite b)
		{
			return string.Compare(a.name,b.name);
		});
	}



	public Sprite GetSourceSprite(char targetChar)
	{
		if(sourceSpriteDictionary.ContainsKey(targetChar))
		{
			return sourceSpriteDictionary[targetChar];
		}

		return null;
	}
	/// <summary>
	/// The array always has one entry per character, with null where no sprite is mapped. The map
	/// is filled only by UpdateSourceSpriteArray, which Start runs when refreshSpriteArray is set.
	/// </summary>
	public Sprite[] GetSourceSprite(string targetStr)
	{
		List<Sprite> tmpSpriteList=new List<Sprite>();
	
		for (int i = 0; i < targetStr.Length; i++) {
			tmpSpriteList.Add(GetSourceSprite(targetStr[i]));
		}

		return tmpSpriteList.ToArray();
	}
	
}
