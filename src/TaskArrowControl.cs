/*
 * Empty component, and TaskArrowListControl moves, scales and turns the object carrying it.
 */
using UnityEngine;

public class TaskArrowControl : MonoBehaviour {

}
