/*
 * Sets the shadow's world rotation once at start from targetRotation.
 */
using UnityEngine;

public class TreeControl : MonoBehaviour {

	public GameObject treeShadow;

	public Vector3 targetRotation;

	void Start () {
		if(treeShadow!=null) {
			treeShadow.transform.rotation = Quaternion.Euler(targetRotation);
		}
	}
}
