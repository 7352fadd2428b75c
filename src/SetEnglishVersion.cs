/*
 * Component with empty Start and Update methods and a private tk2dSprite field.
 */
using UnityEngine;

public class SetEnglishVersion : MonoBehaviour {
    tk2dSprite sprite;

	void Start () 
	{
	}

    void Update()
    {
    }
}
