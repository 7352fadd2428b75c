/*
 * Freezes this object's rigidbody while GameData.isStop is set, by saving its velocities and
 * making it kinematic. When the flag clears, it restores motion and the saved velocities; hasSave
 * makes each switch happen once.
 */
using UnityEngine;

public class physicStop : MonoBehaviour {


    Vector3 saveVelocity;
    Vector3 saveAngleVelocity;

    // Use this for initialization
    void Start ()
    {
	
	}

    bool hasSave;
	// Update is called once per frame
	void Update ()
    {
        if (GameData.isStop && !hasSave)
        {
            hasSave = true;
            saveVelocity = rigidbody.velocity;
            saveAngleVelocity = rigidbody.angularVelocity;
            rigidbody.isKinematic = true;
        }
        if (!GameData.isStop && hasSave)
        {
            rigidbody.isKinematic = false;  
            hasSave = false;
            rigidbody.velocity = saveVelocity;
            rigidbody.angularVelocity = saveAngleVelocity;
        }

	}

    void FixUpdate()
    {
    }
}
