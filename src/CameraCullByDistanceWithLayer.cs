/*
 * Keeps one cull distance per layer (32 slots, with layer names alongside) and gives the array to
 * the camera in Start.
 */
using UnityEngine;

public class CameraCullByDistanceWithLayer : MonoBehaviour {

    [SetProperty]public string[] layerName = new string[32];
    [SetProperty]public float[] cullDistance = new float[32];
    void Start()
    {
        // Unity treats a zero entry here as using the camera's far clip plane.
        camera.layerCullDistances = cullDistance;
    }
    public void DefaultData()
    {
        for (int i = 0; i < cullDistance.Length; i++)
        {
            cullDistance[i] = camera.farClipPlane;
        }
    }
    /// <summary>
    /// Replaces only zero or negative entries with the far clip plane, while DefaultData overwrites
    /// every entry.
    /// </summary>
    public void FreashData()
    {
        for (int i = 0; i < cullDistance.Length; i++)
        {
            if (cullDistance[i] <= 0)
            {
                cullDistance[i] = camera.farClipPlane;
            }
        }
    }
}
