/*
 * A parking zone. Two trigger cubes must each hold the car for over a second, and then the car's
 * position in the zone's local space and its heading must fall within set limits; when they do,
 * the zone counts as won and enlarges its light frame. While won, the zone rechecks both limits
 * every frame and drops the win as soon as either fails or a cube empties. A third cube switches
 * an optional parking camera on the car while something is inside it. SetComplete keeps the frame
 * lit and disables the component.
 */
using UnityEngine;
public class StopStage : MonoBehaviour
{

    public Camera parkingCamere;
    public bool setParkingCamera;
    public StopCube cube1;
    public StopCube cube2; 

    public Vector3 inverseDistance;

    /// <summary>
    /// Each Vector2 holds (min, max) for one axis of the car's offset in this zone's local space.
    /// </summary>
    public Vector2 maxXOffset = new Vector2(-0.3f, 0.3f);
    public Vector2 maxYOffset = new Vector2(-0.3f, 0.3f);
    public Vector2 maxZOffset = new Vector2(-0.3f, 0.3f);
    public float maxAngleOffset = 20;
    public float mangle;
    public bool allowInverseDiretion;

    public StopCube cube3;
    public bool hasSetParkingCamera;

    public Car carTarget;

    public ParkingTargetType parkingStopStageType; 
    public TrashcanControl tagetTrashControl;

    public bool isShowCube;

    public bool winOver;

    public float percentValue;

    public float targetHeight;
    public bool setHeight = true;

    public Transform stageArrow; 


    [SerializeField]
    bool _iSComplete;

    string notice;

    public Transform lightFrameTransform;

    public Vector3 winOverScaleVector;
    public Vector3 normalScaleVector;

    /// <summary>
    /// Adds the two cubes' timers, each clamped to 0 to 1, and clamps the sum; for example, 0.4 and
    /// 0.3 give 0.7, and 0.5 and 0.5 already give 1. It returns 0 unless both cubes hold a
    /// collider.
    /// </summary>
    public float Percent
    {
        get 
        {

            if (cube1.triggerInColliderList.Count > 0 && cube2.triggerInColliderList.Count > 0)
            {
                percentValue = Mathf.Clamp01(Mathf.Clamp01(cube1.time) + Mathf.Clamp01(cube2.time));
            }
            else
            {
                percentValue = 0;
            }
            return percentValue;
        }
    }


    public bool ISComplete
    {
        get { return _iSComplete; }
    }

    public void SetComplete()
    {
        if (parkingStopStageType == ParkingTargetType.TrashCan)
        {
            tagetTrashControl.HasClear = true;
        }

        stageArrow.localScale = Vector3.zero;

         _iSComplete = true;
         this.enabled = false;
    }


	// Use this for initialization
	void Start () {
        if (parkingCamere != null)
        {
            parkingCamere.enabled = false;
        }
        if (!isShowCube)
        {
            cube2.GetComponent<Renderer>().enabled = false;
            cube1.GetComponent<Renderer>().enabled = false;
            cube3.GetComponent<Renderer>().enabled = false;
        }
        if (setHeight)
            transform.position = new Vector3(transform.position.x, targetHeight, transform.position.z);

        SetTargetLayer(LayerMask.NameToLayer("PlayerCar"));


        carTarget = Car.GetInstance();
        cube1.parentStopState = this;
        cube2.parentStopState = this;
        cube3.parentStopState = this;
	}

    public void SetTargetLayer(int targetlayer)
    {
        cube1.targetLayer = targetlayer;
        cube2.targetLayer = targetlayer;
        cube3.targetLayer = targetlayer;
    }

	// Update is called once per frame
	void Update () {

        // The cubes' timers stop just past their minDurationTime, so this time > 1 test can pass
        // only when minDurationTime is at least 1.
        if (!winOver && !GameData.isGameOver && cube1.time > 1 && cube2.time > 1 && cube1.hitObject != null && cube2.hitObject != null)
        {
            // Difference of the two Y angles, between 0 and 360; for example, a zone at 10 and a
            // car at 355 give 345, which CheckInAngle reads as 15 degrees off.
            mangle = Mathf.Abs(transform.eulerAngles.y - cube2.hitObject.transform.eulerAngles.y);
            if (CheckInAngle(mangle))
            {
                inverseDistance = transform.InverseTransformPoint(cube2.hitObject.transform.position);

                if (CheckInPosition(inverseDistance))
                {
                    winOver = true;
                    lightFrameTransform.localScale = winOverScaleVector;


                    if (parkingCamere != null)
                    {
                        carTarget.currentStopStage = this;
                    }
                }
            }
        }
        // When cube2 empties it calls SetExit, which clears winOver, so cube2.hitObject is always
        // set whenever this block runs.
        if (winOver)
        {
            inverseDistance = transform.InverseTransformPoint(cube2.hitObject.transform.position);
            mangle = Mathf.Abs(transform.eulerAngles.y - cube2.hitObject.transform.eulerAngles.y);
            if (!CheckInPosition(inverseDistance) || !CheckInAngle(mangle))
            {
                SetExit();
            }

        }

        if (setParkingCamera)
        {
            if (parkingCamere != null)
            {
                // hasSetParkingCamera makes the camera switch happen once when something enters
                // cube3 and once when it leaves, rather than every frame.
                if (cube3.hitObject != null)
                {
                    if (!hasSetParkingCamera)
                    {
                        parkingCamere.enabled = true;
                        carTarget.SetParkingView(parkingCamere);
                        hasSetParkingCamera = true;
                    }
                }
                else if (hasSetParkingCamera)
                {
                    parkingCamere.enabled = false;
                    carTarget.SetParkingView(null);
                    hasSetParkingCamera = false;
                }


            }
        }
	}

    public bool CheckInAngle(float offsetAngle)
    {
        offsetAngle = Mathf.Repeat(offsetAngle, 360);
        // With maxAngleOffset 20, angles up to 20 or above 340 pass; with allowInverseDiretion,
        // 160 to 200 also pass, so the car may face either way. An angle of 90 fails.
        if (offsetAngle <= maxAngleOffset || offsetAngle > 360 - maxAngleOffset ||
            (allowInverseDiretion && offsetAngle >= 180-maxAngleOffset && offsetAngle <= 180 + maxAngleOffset))
            return true;
        return false;
    }
   

    public bool CheckInPosition(Vector3 offsetVector)
    {
        bool inPosition = true;
        // Reads the inverseDistance field, so callers store the offset there first, as both calls
        // in Update do; for example, (0.2, 0, -0.4) fails the default z range.
        if (inverseDistance.x < maxXOffset.x ||inverseDistance.x > maxXOffset.y)
        {
            inPosition = false;
        }
        else if (inverseDistance.y < maxYOffset.x || inverseDistance.y > maxYOffset.y)
        {
            inPosition = false;
        }
        else if (inverseDistance.z < maxZOffset.x || inverseDistance.z > maxZOffset.y)
        {
            inPosition = false;
        }
        return inPosition;
    }

    public void SetExit()
    {
        winOver = false;

        if (parkingCamere != null)
        {
            carTarget.currentStopStage = null;
        }
        // A completed zone keeps its won frame scale even after the car leaves.
        if (!ISComplete)
        {
            lightFrameTransform.localScale = normalScaleVector;
        }
    }

    /// <summary>
    /// These context-menu helpers let the editor copy the frame's current scale into the normal or
    /// won vector, or apply a stored one.
    /// </summary>
    [ContextMenu("Set Normal")]
    public void SetNormalScale()
    {
        lightFrameTransform.localScale = normalScaleVector;
    }

    [ContextMenu("Get Normal")]
    public void GetNormalScale()
    {
        normalScaleVector = lightFrameTransform.localScale;
    }
    [ContextMenu("Set Winover")]
    public void SetWinoverScale()
    {
        lightFrameTransform.localScale = winOverScaleVector;
    }

    
    [ContextMenu("Get Winover")]
    public void GetWinoverScale()
    {
        winOverScaleVector = lightFrameTransform.localScale;
    }
}
