/*
 * Plays a footstep every stepInterval seconds while the movement input is above speedThreshold.
 * Each step raycasts down, reads the texture colour at the hit point and selects the sound set
 * with that colour. It then plays a random clip from that set that differs from the previous one.
 * The timer only advances while moving, so time left over carries into the next walk.
 */
using UnityEngine;

public class PlayerFootsteps : MonoBehaviour
{
    [SerializeField] private float stepInterval = 0.7f;

    [SerializeField] private float speedThreshold = 0.1f;

    [SerializeField] private PlayerMovement pm = null;

    [SerializeField] private Rigidbody rb = null;

    [SerializeField] private AudioSource stepSource = null;

    [SerializeField] private FootstepSetScriptable[] soundSets = null; 

    float t = 0;

    FootstepSetScriptable currentSet;

    int lastIndex;

    // Update is called once per frame
    void Update()
    {
        // pm.dir is the clamped input vector, from 0 to 1, not the rigidbody's velocity.
        if (pm.dir.magnitude > speedThreshold)
        {
            PlaySteps();
        }
        
    }

    void GetSoundArea()
    {
        RaycastHit hit;
        if (!Physics.Raycast(new Ray(transform.position, Vector3.down), out hit))
        {
            return;
        }
        // The hit object needs a Renderer with a readable Texture2D. hit.textureCoord is only
        // meaningful for MeshCollider hits.
        Texture2D texture = hit.transform.GetComponent<Renderer>().material.mainTexture as Texture2D;
        Vector2 pUV = hit.textureCoord;

        // UV is scaled to pixels: UV (0.25, 0.5) on a 512x256 texture gives pixel (128, 128).
        pUV.x *= texture.width; 
        pUV.y *= texture.height;

        Color textureColor = texture.GetPixel((int)pUV.x, (int)pUV.y);
        SetRightSoundSet(textureColor);

        Debug.Log(textureColor.r + " " + textureColor.g + " " + textureColor.b);
        Debug.Log(currentSet?.name);
    }


    public void SetRightSoundSet(Color color)
    {
        foreach (FootstepSetScriptable fs in soundSets)
        {
            // Colour equality is near-exact. When nothing matches, currentSet keeps its previous
            // set.
            if (fs.setColor == color)
            {
                currentSet = fs;
                return;
            }
        }
    }

    private void PlaySteps()
    {
        t += Time.deltaTime;
        if (t >= stepInterval)
        {
            t = 0;
            GetSoundArea();
            // Until the ground under the player has matched a set, no step plays.
            if (currentSet != null)
            {
                stepSource.clip = GetRandomClip();
                stepSource.Play();
            }
        }
    }

   
    private AudioClip GetRandomClip()
    {
        int index;
        do
        {
            // Redraws until the index differs from the last one, unless the set has a single clip.
            // Since lastIndex starts at 0, the first step never uses clip 0 when there are
            // several.
            index = Random.Range(0, currentSet.audioClips.Length);
        } while (index == lastIndex && currentSet.audioClips.Length > 1);

        lastIndex = index;
        return currentSet.audioClips[index];
    }
}
