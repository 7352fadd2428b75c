/*
 * Eases a transform toward a pressed pose while buttonDownFlag is set and back to a normal pose
 * when it is cleared. Each frame currentRotation steps toward btnDownRotation or btnNormalRotation
 * at a fixed rate per second. FreshValue then writes it as local Euler angles or, depending on
 * tweenType, as local position.
 */
using UnityEngine;

public class ButtonDownControl : MonoBehaviour {

    public bool buttonDownFlag;
    public Vector3 btnDownRotation;
    public Vector3 btnNormalRotation;
    public Vector3 currentRotation;
    public float downRotationSpeed = 8;
    public float UpRotationSpeed = 8;
    public ButtonDownTweenType tweenType;
	// Use this for initialization
	void Start () {
        FreshValue();
	}
	
	// Update is called once per frame
	void Update () {
        Fresh();
	}

    private void Fresh()
    {
        if (buttonDownFlag)
        {
            // MoveTowards limits the step to speed times frame time and never overshoots, e.g. 8
            // per second at 0.02 s moves at most 0.16 units.
            currentRotation = Vector3.MoveTowards(currentRotation, btnDownRotation, downRotationSpeed * Time.deltaTime);
        }
        else
        {
            currentRotation = Vector3.MoveTowards(currentRotation, btnNormalRotation, UpRotationSpeed * Time.deltaTime);
        }
        FreshValue();
    }
    private void FreshValue()
    {
        switch(tweenType)
        {
            case ButtonDownTweenType.LocalRotation:
                transform.localRotation =Quaternion.Euler(currentRotation);
                break;
            case ButtonDownTweenType.LocalPosition:
                transform.localPosition = currentRotation;
                break;
        }
    }
}
