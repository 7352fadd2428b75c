/*
 * Renames its game object to targetName once when it starts.
 */
using UnityEngine;

public class RenameControl : MonoBehaviour {

	public string targetName = string.Empty;
	
	void Start () {
		gameObject.name = targetName;
	}
	void Update () {
	
	}
}
