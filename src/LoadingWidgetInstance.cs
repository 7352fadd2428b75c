using UnityEngine;

/// <summary>
/// Only holds a prefab reference; it has no behaviour of its own.
/// </summary>
public class LoadingWidgetInstance : MonoBehaviour {

	public GameObject loadingPlayerPrefs;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
