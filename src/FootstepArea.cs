/*
 * Pairs a ground object with a footstep sound set and a priority number.
 */
using UnityEngine;

public class FootstepArea : MonoBehaviour
{
    public FootstepSetScriptable soundSet;
    public int priority;
}
