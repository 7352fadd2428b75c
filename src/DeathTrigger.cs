/*
 * Sets GameData.isGameOver when a collider on the named layer enters this trigger.
 */
using UnityEngine;

public class DeathTrigger : MonoBehaviour {

    public string triggerLayerName = "PlayerCar";
    void OnTriggerEnter(Collider other)
    {
        // Unity still sends trigger messages to a disabled component, hence this check.
        if (enabled)
        {
            if (other.gameObject.layer == LayerMask.NameToLayer(triggerLayerName))
                GameData.isGameOver = true;
        }
    }
}
