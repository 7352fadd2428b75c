using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows exactly one of the two images to match the Toggle on the same object, checked every frame.
/// </summary>
public class ONOFF : MonoBehaviour {
	public Image on;
	public Image off;
	Toggle toggle;
	// Use this for initialization
	void Start () {
		toggle = GetComponent<Toggle>();
	}
	
	// Update is called once per frame
	void Update () {
		if (toggle.isOn) {
			on.enabled = true;
			off.enabled = false;
		} else {
			on.enabled = false;
			off.enabled = true;
		}
	}
}
