/*
 * Plays random clips one after another from one source, with a random gap between them. The
 * coroutine loops for as long as the object stays active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IntervalPlayer : MonoBehaviour
{
    [SerializeField] private float waitTimeMin = 0.1f;
    [SerializeField] private float waitTimeMax = 0.5f;
    [SerializeField] private AudioSource source = null;
    [SerializeField] private  AudioClip[] audioClips = null;
    // Start is called before the first frame update
    void Start()
    {
        source.playOnAwake = false;
        // With looping off, each clip ends on its own and the next pass picks a new one.
        source.loop = false;
        StartCoroutine(PlaySounds());
    }

    
    private IEnumerator PlaySounds()
    {
        while (true)
        {
            AudioClip clip = audioClips[Random.Range(0, audioClips.Length)];
            source.clip = clip;
            source.Play();
            float randomWait = Random.Range(waitTimeMin, waitTimeMax);
            // The wait is clip length plus gap, so clips never overlap. A 2 s clip with a 0.3 s
            // gap plays the next after 2.3 s.
            yield return new WaitForSeconds(source.clip.length + randomWait);
        }
    }
}
