/*
 * Holds inspector-editable lists of local positions, scales and angles, with no behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapsCtrl : MonoBehaviour {
    public List<Vector3> localPosition = new List<Vector3>();
    public List<Vector3> localScale = new List<Vector3>();
    public List<Vector3> localAngle = new List<Vector3>();
}
