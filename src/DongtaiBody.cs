/*
 * Penalises the first collision with an object named "Car" or "Carrier": three seconds come off
 * GameData.gameTime and the hit sound plays if sound is on, while hasHit blocks every later
 * penalty.
 */
using UnityEngine;

public class DongtaiBody : MonoBehaviour {
	
	public AudioSource 	hitSound;
	
	private bool		hasHit;

	// Use this for initialization
	void Start () 
	{	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(!hasHit)
		{
			if(collision.gameObject.name == "Car" || collision.gameObject.name == "Carrier")
			{	
				GameData.gameTime -= 3f;
				
				if(GameData.isOnSound)
				{	
					hitSound.volume = GameData.soundValue;
					hitSound.Play ();
				}
				
				hasHit = true;
			}
		}
	}
}
