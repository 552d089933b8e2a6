/*
 * Fades the mixer's exposed MainVolume from its value at Start to -80. The fade runs from
 * startTime to endTime seconds after the component starts. Lerp clamps, so the volume holds at -80
 * afterwards.
 */
using UnityEngine;
using UnityEngine.Audio;

public class Bomb : MonoBehaviour
{
    [SerializeField] private float startTime = 2;
    [SerializeField] private float endTime = 5;
     [SerializeField] private AudioMixer mainGroup = null;

    float startVolume;

    float t = 0;
    float lerpTime;

    // Start is called before the first frame update
    void Start()
    {
      mainGroup.GetFloat("MainVolume", out startVolume);
      lerpTime = endTime - startTime;
    }

    // Update is called once per frame
    void Update()
    {
        // Scaled time, so the fade halts while the game is paused.
        t += Time.deltaTime;
        if (t >= startTime)
        {
            mainGroup.SetFloat("MainVolume", Mathf.Lerp(startVolume, -80, (t - startTime)/ lerpTime));
        }
    }
}
