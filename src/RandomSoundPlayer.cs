/*
 * Moves each audio source to a random point under positionsParent and plays a random clip there,
 * over and over. Start collects the child transforms first and then starts one endless coroutine
 * per source. Each pass shifts the chosen point by up to positionOffset on X and Z. It then waits
 * for the clip to finish plus a random pause before the next pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomSoundPlayer : MonoBehaviour
{

    [SerializeField] private AudioSource[] sources;
    [SerializeField] private AudioClip[] audioClips;
    [SerializeField] private Transform positionsParent;
    [SerializeField] private float positionOffset = 5;
    [SerializeField] private float waitTimeMin = 0.1f;
    [SerializeField] private float waitTimeMax = 0.5f;

    private List<Transform> positions = new List<Transform>();

    private void Start()
    {
        //List with all spawnable points
        for (int i = 0; i < positionsParent.childCount; i++)
        {
            // The list must be filled before any coroutine starts, because StartCoroutine runs
            // PlaySounds at once up to its first yield, and that first pass already picks a
            // position.
            positions.Add(positionsParent.GetChild(i));
        }

        //Set all sources
        foreach (AudioSource source in sources)
        {
            // Looping is off so that each clip ends at its own length, which is what the wait
            // below relies on.
            source.playOnAwake = false;
            source.loop = false;

            //Start it
            StartCoroutine(PlaySounds(source));
        }

    }

    IEnumerator PlaySounds(AudioSource source)
    {
        Debug.Log("test");
        while (true)
        {
            //Get random spawn point
            Vector3 pos = positions[Random.Range(0, positions.Count)].position;

            //Give random offset
            float randomOffsetX = Random.Range(-positionOffset, positionOffset);
            float randomOffsetZ = Random.Range(-positionOffset, positionOffset);

            //Set pos
            pos = pos + new Vector3(randomOffsetX, 0, randomOffsetZ);
            source.transform.position = pos;

            //Take random audio clip
            AudioClip clip = audioClips[Random.Range(0, audioClips.Length)];
            source.clip = clip;

            //Play it
            source.Play();

            //Wait for sound to end plus a random delay
            float waitTime = Random.Range(waitTimeMin, waitTimeMax);
            // Example: a 2 s clip with a waitTime of 0.3 gives the next pass after 2.3 s.
            yield return new WaitForSeconds(source.clip.length + waitTime);
        }

    }

}
