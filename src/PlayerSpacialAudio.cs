/*
 * Keeps a static reference to the instance that last ran Awake. Awake runs before any Start, so
 * AudioBlocking and AudioZone can read it there.
 */
using UnityEngine;

public class PlayerSpacialAudio : MonoBehaviour
{
    public static PlayerSpacialAudio player;

    private void Awake()
    {
        player = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
