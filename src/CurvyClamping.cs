/*
 * Three clamping modes numbered 0 to 2: Clamp, Loop, PingPong.
 */
using UnityEngine;

public enum CurvyClamping
{
    Clamp = 0,
    Loop = 1,
    PingPong = 2,
}
