/*
 * Moves this object onto its parent's origin and shifts each child back by the same amount, so the
 * children keep their world positions.
 */
using UnityEngine;

public class AnchorPositionToParent : MonoBehaviour {

    [ContextMenu("AnchorLocalPositionToZero")]
    public void AnchorLocalPositionToZero()
    {
        if (transform.parent == null)
        {
            return;
        }
        // Children move by minus this offset first, cancelling the shift they inherit when this
        // object moves onto the parent.
        Vector3 parentOffset = transform.parent.position - transform.position;
        
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).position -= parentOffset;
        }
        transform.position = transform.parent.position;
        transform.localPosition = Vector3.zero;
    }
}
