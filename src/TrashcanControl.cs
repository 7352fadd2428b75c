using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class TrashcanControl : MonoBehaviour
{
    public Transform arrowPosition;
    public Transform canBody;
    public Transform canCap;
    public Transform trashcanTriggerTransform;

    // 所有垃圾.
    public List<GameObject> trashes;

    [SerializeField]
    private bool _hasClearFlag;

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="TrashcanControl"/> has clear.
    /// </summary>
    /// <value><c>true</c> if has clear; otherwise, <c>false</c>.</value>
    public bool HasClear
    {
        get
        {
            return _hasClearFlag;
        }
        set
        {
            _hasClearFlag = value;
            // Setting the flag to true hides the arrow by scaling it to zero. Setting it to false
            // does not restore the scale.
            if (_hasClearFlag)
            {
                arrowPosition.localScale = Vector3.zero;
            }
        }
    }

    public void RandomTrash()
    {
        if (trashes.Count <= 0)
        {
            return;
        }

        // The upper bound is exclusive, so any trash entry can be kept. The list still holds the
        // destroyed entries, which SetTrashParent skips through its null check.
        int trashIndex = UnityEngine.Random.Range(0, trashes.Count);
        for (int i = trashes.Count - 1; i >= 0; i--)
        {
            if (i == trashIndex)
            {
                trashes[i].SetActive(true);
            }
            else
            {
                Destroy(trashes[i]);
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        RandomTrash();
    }

    /// <summary>
    /// 将垃圾的父类设置为目标父类.
    /// </summary>
    /// <param name="targetparent">Targetparent.</param>
    public void SetTrashParent(Transform targetparent)
    {
        for (int i = trashes.Count - 1; i >= 0; i--)
        {
            if (trashes[i] != null)
            {
                trashes[i].transform.parent = targetparent;
            }
        }
    }

    private Action connectTrashcanCallBack;
    public void ConnectTrashcan(Transform targetParent, Action callBack)
    {
        // 添加时需要保持transform的local不变.
        transform.parent = targetParent;
        // Centers the can on the new parent in X and Z but keeps its local height. Rotation resets
        // to match the parent.
        transform.localPosition = new Vector3(0, transform.localPosition.y, 0);
        transform.localRotation = Quaternion.identity;
        connectTrashcanCallBack = callBack;
        // The callback fires right away, inside this call.
        FinishConnectTrashcan();
    }

    public void FinishConnectTrashcan()
    {
        if (connectTrashcanCallBack != null)
        {
            connectTrashcanCallBack();
        }
    }

    private Action disconnectTrashcanCallBack;
    public void DisconnectTrashcan(Action callBack)
    {
        // Unparenting keeps the world pose. The callback fires right away, like the connect
        // callback.
        transform.parent = null;
        disconnectTrashcanCallBack = callBack;
        FinishDisconnectTrashcan();
    }

    public void FinishDisconnectTrashcan()
    {
        if (disconnectTrashcanCallBack != null)
        {
            disconnectTrashcanCallBack();
        }
    }
}
