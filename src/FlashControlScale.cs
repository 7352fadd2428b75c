/*
 * Stores the object's starting local scale in Start; the flash coroutine waits two deltaTime
 * intervals, and loop waits deltaTime between calls to flash.
 */
using UnityEngine;
using System.Collections;

public class FlashControlScale : MonoBehaviour {
	public Vector3 localScale;
	private int frame = 5 ;
	public int flashSpeed = 10;
	public float scale = 0.8f;
	public float deltaTime = 0.5f;
	
	// Use this for initialization
	void Start () {
		localScale = gameObject.transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
	}

	IEnumerator loop ()
	{
		while (true) {
			yield return new WaitForSeconds (deltaTime);
			flash ();
		}
	}

	IEnumerator flash ()
	{
		yield return new WaitForSeconds (deltaTime);
		yield return new WaitForSeconds (deltaTime);
	}
}
