using UnityEngine;
using System.Collections.Generic;
public class TrashRandom : MonoBehaviour
{
    public int randomIndex;
    public List<GameObject> trashTypes;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Adds the trash types.
    /// </summary>
    [ContextMenu("AddTrashTypes")]
    public void AddTrashTypes()
    {
        trashTypes.Clear();
        for(int i = 0; i < transform.childCount; i ++)
        {
            trashTypes.Add(transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Sets the type of the trash.
    /// </summary>
    /// <param name="targetIndex">Target index.</param>
    public void SetTrashType(int targetIndex)
    {
        if(trashTypes.Count == 0)
        {
            return;
        }

        // The index wraps by the list size. For example, 7 with 3 types picks index 1. A negative
        // index gives a negative remainder, so every type is destroyed.
        randomIndex = targetIndex % trashTypes.Count;

        // Iterating backward keeps the indices valid. The list is cleared afterwards, so a second
        // call does nothing.
        for (int i = trashTypes.Count - 1; i >= 0; i--)
        {
            if (i == randomIndex)
            {
                trashTypes[i].SetActive(true);
            }
            else
            {
                Destroy(trashTypes[i].gameObject);
            }
        }
        trashTypes.Clear();
    }
}
