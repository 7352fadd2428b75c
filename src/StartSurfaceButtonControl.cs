/*
 * Inspector slots for two tk2dSprite references, a sprite animator and a float named deltaTime;
 * Start and Update are empty.
 */
using UnityEngine;

public class StartSurfaceButtonControl : MonoBehaviour {

    public tk2dSprite t_Pic;
    public tk2dSprite t_txt;
    public tk2dSpriteAnimator animator;
    public float deltaTime = 1f;
    void Start()
    {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
