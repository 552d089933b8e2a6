/*
 * After waitTime, the jet is placed spawnDistance behind the player along a random horizontal
 * direction. It keeps its starting height, plays its flyover clip and moves along that direction
 * each frame. Once explosionTime plus the clip length have also passed, it enables the bomb, sets
 * the pause menu's end sequence and destroys itself.
 */
using UnityEngine;

public class Jet : MonoBehaviour
{
    private Transform player;
    [SerializeField] private float waitTime = 5f;

    [SerializeField] private float explosionTime = 5f;

    [SerializeField] private AudioSource audioSource = null;

    [SerializeField] private GameObject bomb = null;

    [SerializeField] private PauseMenu pauseMenu = null;

    [SerializeField] private float speed;

    [SerializeField] private float spawnDistance;

    float height;
    Vector3 startPos;
    Vector3 direction;

    float t = 0;

    /// <summary>
    /// Guards SetUp so the direction and start point are chosen only once.
    /// </summary>
    bool isSetUp = false;

    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<PlayerFootsteps>().transform;
        // The height at Start is kept as the flight altitude.
        height = transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        t += Time.deltaTime;
        if (t >= waitTime)
        {
            if (!isSetUp)
            {
                SetUp();
            }

            transform.position += direction * speed * Time.deltaTime;
            // Example: waitTime 5, explosionTime 5 and a 10 s clip trigger the bomb at t = 20.
            if (t >= waitTime + explosionTime + audioSource.clip.length)
            {
                bomb.SetActive(true);
                pauseMenu.endSequence = true;
                Destroy(gameObject);
            }
        }
    }

    private void SetUp()
    {
        isSetUp = true;
        // Each axis is a random float from -1 to 1, so the jet can come from any direction.
        float hor = Random.Range(-1f, 1f);
        float vert = Random.Range(-1f, 1f);
        direction = new Vector3(hor, 0, vert);
        direction.Normalize();
        
        // The jet starts behind the player relative to its direction, so its path heads back over
        // the player.
        startPos = player.position + direction * -spawnDistance;
        startPos.y = height;
        transform.position = startPos;
        audioSource.Play();
    }
}
