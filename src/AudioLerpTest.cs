/*
 * Crossfades two sources from one slider: f is sourceA's volume and 1 - f is sourceB's.
 */
using UnityEngine;

public class AudioLerpTest : MonoBehaviour
{
    [SerializeField][Range(0f,1f)] private float f = 0f;
    [SerializeField] private AudioSource sourceA;
    [SerializeField] private AudioSource sourceB;
    void Update()
    {
        sourceA.volume = f;
        sourceB.volume = 1 - f;
    }
}
