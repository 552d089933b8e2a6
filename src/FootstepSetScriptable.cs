/*
 * Asset pairing a ground colour with the footstep clips played on it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/FootstepSet", order = 1)]
public class FootstepSetScriptable : ScriptableObject
{
    public Color setColor;
    public AudioClip[] audioClips;
}
