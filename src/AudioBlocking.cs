/*
 * Lowers an audio source's volume when obstacles stand between it and the player. Each frame it
 * casts numOfRays parallel rays towards the player from points spread across sampleWidth. The
 * volume is the share of rays that hit nothing, plus 0.01. Only colliders on layer 6 (layerMask 64)
 * block, so the player's own collider does not.
 */
using UnityEngine;

public class AudioBlocking : MonoBehaviour
{
    [SerializeField] private int numOfRays = 5;
    [SerializeField] private float sampleWidth = 1;
    [SerializeField] private AudioSource source = null;
    Transform player;
    LayerMask layerMask;
    // Start is called before the first frame update
    void Start()
    {
        player = PlayerSpacialAudio.player.transform;
        layerMask = 64;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 dir = player.position - transform.position;
        // r is dir turned 90 degrees in the XZ plane, giving (dir.z, 0, -dir.x), so the rays are
        // spread sideways across the line of sight.
        Vector3 r = dir;
        r.y = 0; 
        r.z = -1 * dir.x;
        r.x = dir.z;
        
        r.Normalize();

        Vector3 startPos = transform.position - (r * sampleWidth / 2);
        // Rays sit at both ends of the width, so numOfRays must be at least 2.
        float widthPerRay = sampleWidth / (numOfRays - 1);
        float clearRays = numOfRays;
        for (int i = 0; i < numOfRays; i++)
        {
            Debug.DrawRay(startPos + r * widthPerRay * i, dir, Color.red);
            RaycastHit hit;
            // Ray length is dir.magnitude, so only hits between the source and the player count.
            if (Physics.Raycast( startPos + r * widthPerRay * i, dir, out hit, dir.magnitude, layerMask))
            {
                Debug.Log(hit.collider.gameObject.name);
                clearRays--;
            }
        }
        Debug.Log(clearRays / numOfRays + 0.01f);
        // For example, 5 rays with 2 hits gives 3/5 + 0.01 = 0.61.
        source.volume = clearRays / numOfRays + 0.01f;
    }
}
