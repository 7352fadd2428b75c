using UnityEngine;

public class FlashControl : MonoBehaviour {
	private int frame = 5 ;
	public int FlashSpeed = 10;

	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// A frame counter turns the renderer off at 0 and on at FlashSpeed/2, so the default 10
		// blinks every 10 frames.
		if (frame == 0) {
			gameObject.renderer.enabled = false;
		} else if (frame == FlashSpeed/2) {
			gameObject.renderer.enabled = true;
		}

		frame++;
		frame = frame%FlashSpeed;
	}
}
