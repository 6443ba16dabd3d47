/*
 * Holds green and yellow light durations for a traffic light group.
 */
using UnityEngine;

public class TSTrafficLightGroupManager : MonoBehaviour
{
    public float greenLightTime = 25f;

    public float yellowLightTime = 5f;
}
