using UnityEngine;

public class JingtaiBody : MonoBehaviour {

	public AudioSource hitSound;
	
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnCollisionEnter(Collision collision) {
		// Matches by object name, so renaming the Car or Carrier objects stops crashes ending the
		// game.
		if(collision.gameObject.name == "Car" || collision.gameObject.name == "Carrier"){
			GameData.isGameOver = true;
			if (GameData.isOnSound)
			{
				hitSound.volume = GameData.soundValue;
				hitSound.Play();
			}
			// Vibrates even with sound off.
			Handheld.Vibrate();
		}
	}
}
