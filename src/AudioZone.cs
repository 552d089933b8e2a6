/*
 * Plays a looping clip from a point on a closed LineRenderer outline. The point is where the line
 * from the zone's centre to the player crosses the outline, taking the crossing nearest the
 * player. If the player is nearer the centre than that point, SetSourceValues moves the source
 * towards the player and widens its spread. Update must set playerPosition before GetSourcePos
 * runs, because GetSourcePos reads it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioZone : MonoBehaviour
{
    [SerializeField] private AudioSource source = null;

    [SerializeField] private AudioClip clip = null;

    /// <summary>
    /// Distance inside the outline over which the blend goes from 0 to 1. Lerp clamps, so deeper
    /// in, the source sits on the player with spread 360.
    /// </summary>
    [SerializeField] private float blendDistance = 1;

    /// <summary>
    /// How far past each segment end a crossing still counts as on that segment.
    /// </summary>
    [SerializeField] private float edgeTolerance = 1;

    [SerializeField] private AudioMixerGroup mixerGroup = null;

    [SerializeField] private bool goSpatial = true;

    LineRenderer lr;

    GameObject player;

    /// <summary>
    /// Spread as set up on the source, so the blend always starts from that value.
    /// </summary>
    float startSpread;

    Vector3 playerPosition;
    Vector3 linePoint;

    // Start is called before the first frame update
    void Start()
    {
        lr = GetComponent<LineRenderer>();
        player = PlayerSpacialAudio.player.gameObject;

        source.clip = clip;
        source.outputAudioMixerGroup = mixerGroup;
        startSpread = source.spread;
        source.Play();
    }

    // Update is called once per frame
    void Update()
    {
        playerPosition = player.transform.position;
        linePoint = GetSourcePos();

        // Set every frame; SetSourceValues may move it again.
        source.transform.position = linePoint;
        if (goSpatial)
        {
            SetSourceValues();
        }
    }

    private void SetSourceValues()
    {
   
        // Both distances are measured from the LineRenderer's transform. The player is inside when
        // nearer than the outline point.
        float distToPlayer = Vector3.Distance(lr.transform.position, playerPosition);
        float distToLine = Vector3.Distance(lr.transform.position, linePoint);
        if (distToPlayer < distToLine)
        {
            // Example: distToLine 10, distToPlayer 9.5 and blendDistance 1 give f = 0.5. The
            // source goes halfway to the player, and the spread goes halfway from startSpread to
            // 360.
            float f = (distToLine - distToPlayer) / blendDistance;
            Vector3 pos = Vector3.Lerp(linePoint, playerPosition, f);
            source.transform.position = pos;
            float spread = Mathf.Lerp(startSpread, 360, f);
            source.spread = spread;
        }
        else
        {
            source.spread = startSpread;
        }
    }

    Vector3 GetSourcePos()
    {
        List<Vector3> posList = new List<Vector3>();

        Vector3 soundPos = transform.position;
        Vector3 playerPos = playerPosition;
        // Heights are zeroed so the crossing is found in the XZ plane only.
        soundPos.y = 0;
        playerPos.y = 0;
        for (int i = 0; i < lr.positionCount; i++)
        {
            Vector3 point = GetPoint(i);
            // For the last index, i + 1 wraps to point 0 in GetPoint, so the closing segment is
            // tested too.
            Vector3 endPoint = GetPoint(i + 1);
            Vector3 p = GetIntersection(soundPos, playerPos, point, endPoint);
        
            if (!float.IsPositiveInfinity(p.x))
            {
                posList.Add(p);
            }
        }
   
        float distMin = float.PositiveInfinity;
        Vector3 closestPos = Vector3.zero;
        // With no crossings, closestPos stays Vector3.zero, the world origin.
        if (posList.Count == 0)
        {
            Debug.LogError("NoPositions", this);
        }
        // The centre-to-player line can cross the outline more than once. The crossing nearest the
        // player wins.
        foreach (Vector3 p in posList)
        {
            float dist = Vector3.Distance(p, playerPosition);
            if (dist < distMin)
            {
                distMin = dist;
                closestPos = p;
            }
        }
        return closestPos;
    }

    Vector3 GetPoint(int index)
    {
        // Indices past the end wrap to 0, and negative ones count back from the end.
        if (index >= lr.positionCount)
        {
            index = 0;
        }else if (index < 0)
        {
            index = lr.positionCount + index;
        }
       
        Vector3 p = lr.GetPosition(index);
        // y is zeroed in local space before transforming, so points lie on the renderer's local
        // base plane.
        p.y = 0;
        return lr.transform.TransformPoint(p);
    }
    
    public static Vector3 LineLineIntersection(Vector3 linePoint1, Vector3 lineVec1, Vector3 linePoint2, Vector3 lineVec2)
    {

        Vector3 lineVec3 = linePoint2 - linePoint1;
        Vector3 crossVec1and2 = Vector3.Cross(lineVec1, lineVec2);
        Vector3 crossVec3and2 = Vector3.Cross(lineVec3, lineVec2);

        float s = Vector3.Dot(crossVec3and2, crossVec1and2) / crossVec1and2.sqrMagnitude;
        return linePoint1 + (lineVec1 * s);
    }


    /// <summary>
    /// Intersects line p1-p2 with segment p3-p4 in XZ using the determinant form. A zero
    /// determinant means the lines are parallel or the same line. Vector3.positiveInfinity marks
    /// "no point".
    /// </summary>
    public Vector3 GetIntersection(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
    {

        float b1 = p3.x - p4.x;
        float a1 = p1.x - p2.x;
        float b2 = p3.z - p4.z;
        float a2 = p1.z - p2.z;
        float d = a1 * b2 - a2 * b1;

        if (d == 0)
        {
            Debug.LogError("Number of intersection points is zero or infinity.");
            return Vector3.positiveInfinity;
        }

        float c1 = p1.x * p2.z - p1.z * p2.x;
        float c2 = p3.x * p4.z - p3.z * p4.x;
        float x = (c1 * b1 - a1 * c2) / d;
        float z = (c1 * b2 - a2 * c2) / d;
        Vector3 intersectPos = new Vector3(x, 0, z);
        // The point must lie between p3 and p4, each pushed outward by edgeTolerance. The
        // direction from the pushed p3 to the point must match p3 to p4, and likewise from the
        // pushed p4.
        if ((intersectPos - (p3 + ((p3 - p4).normalized) * edgeTolerance)).normalized != (p4 - p3).normalized
            || (intersectPos - (p4 + ((p4 - p3).normalized) * edgeTolerance)).normalized != (p3 - p4).normalized)
        {
            return Vector3.positiveInfinity;
        }
        return intersectPos;
    }

}
