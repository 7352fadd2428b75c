using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class ObjectPainter : MonoBehaviour {

	/// <summary>
	/// The group parent.
	/// </summary>
	public Transform groupParent;

	/// <summary>
	/// The normal rotation.
	/// </summary>
	public bool normalRotation = false;

	/// <summary>
	/// The z axial rotation.
	/// </summary>
	public float zAxialRotation = 0;
	
	/// <summary>
	/// Whether to set the target position y.
	/// </summary>
	public bool setTargetPositionY = false;
	/// <summary>
	/// The target position y.
	/// </summary>
	public float targetPositionY;
	/// <summary>
	/// The adjust height value.
	/// </summary>
	public float adjustHeightValue;

	/// <summary>
	/// The random rotation.
	/// </summary>
	public bool randomRotation;
	
	/// <summary>
	/// The random scale.
	/// </summary>
	public bool randomScale;
	/// <summary>
	/// The scale limit.
	/// </summary>
	public Vector2 scaleLimit = Vector2.one;
	
	/// <summary>
	/// The axial align.
	/// </summary>
	public bool axialAlign = false;
	/// <summary>
	/// The axial align value.
	/// </summary>
	public Vector3 axialAlignValue;
	
	/// <summary>
	/// The target prefab.
	/// </summary>
	public GameObject targetPrefab;

	/// <summary>
	/// The detection2 d.
	/// </summary>
	public bool detection2D = false;

	/// <summary>
	/// The paint layer.
	/// </summary>
	public int paintLayer = 0;
	
	/// <summary>
	/// Ends the paint object.
	/// </summary>
	public void EndPaintObject() {
		if(groupParent!=null) {
			groupParent.gameObject.name = GetCountChildName(groupParent.gameObject);
		}
		// Destroys the painter object itself once painting ends; the group keeps its renamed
		// parent.
		DestroyImmediate(this.gameObject);
	}
	
	/// <summary>
	/// Appends the child count after a colon, replacing any earlier count, e.g. "Trees: 4" with 6
	/// children becomes "Trees: 6" and "Trees" becomes "Trees: 6".
	/// </summary>
	public static string GetCountChildName(GameObject targetGameObject) {
		string pName = targetGameObject.name;
		// A colon at index 0 is not treated as a separator, so the count is appended to the whole
		// name.
		if(pName.LastIndexOf(":")>0) {
			pName = pName.Substring(0,pName.LastIndexOf(":"))+": "+targetGameObject.transform.childCount;
		}else{
			pName = pName+": "+targetGameObject.transform.childCount;
		}
		return pName;
	}
}
