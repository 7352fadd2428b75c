/*
 * Three named action values, 0 to 2, with None as 0.
 */
using UnityEngine;

public enum ActionFlags
{
    None = 0,
    CollectTrashAction = 1,
    ClearTrashAction = 2,
}
