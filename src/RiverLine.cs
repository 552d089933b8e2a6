using UnityEngine;
using UnityEngine.Splines;

/// <summary>
/// Moves this object along the spline nearest the listener and crossfades sourceA and sourceB by
/// how far along the spline that point lies.
/// </summary>
public class RiverLine : MonoBehaviour
{

    [SerializeField] private SplineContainer spline;
    [SerializeField] private int resolution;
    [SerializeField] private AudioSource sourceA;
    [SerializeField] private AudioSource sourceB;


    private bool first = true;
    private LinePoint[] linePositions;

    private Transform player;


    private void Awake()
    {
        //Get players transform
        player = GameObject.FindGameObjectWithTag("Player").transform;


        //Instantiate array for spline segments
        float lineRes = 1f / resolution;
        // Resolution segments need resolution + 1 points, e.g. 4 gives t = 0, 0.25, 0.5, 0.75, 1;
        // resolution must be at least 1.
        linePositions = new LinePoint[resolution + 1];

        //Set all positions
        for (int i = 0; i <= resolution; i++)
        {
            //Get position on spline at resolution
            Unity.Mathematics.float3 pathPos = spline.EvaluatePosition(lineRes * i);

            //Create points with an index
            linePositions[i] = new LinePoint(pathPos, i);
        }




    }

    void Update()
    {
        //Sort all positions by the closest to the player
        System.Array.Sort(linePositions, (LinePoint way1, LinePoint way2) =>
        Vector3.Distance(way1.position, player.position).CompareTo(Vector3.Distance(way2.position, player.position))
        );

        //Get the point on the spline closes to the player and which intersects with the first positions of linePositions
        Vector3 nextPos = ClosestPointOnLine(linePositions[0].position, linePositions[1].position, player.position);

        //Fix starting position
        if (first)
        {
            // First frame snaps so the sound does not glide in from the scene origin.
            this.transform.position = nextPos;
            first = false;
        }

        //Move towards it
        else
        {
            // Eases toward the target at a rate tied to frame time, so it lags rather than jumps.
            this.transform.position = Vector3.Lerp(this.transform.position, nextPos, Time.deltaTime * 2);
        }


        //Get segment length and the distance along it
        float totalDist = Vector3.Distance(linePositions[0].position, linePositions[1].position);
        float distAlong = Vector3.Distance(linePositions[0].position, this.transform.position);


        //Calculate volume between sources
        float newVolume;

        //Segment in spline order
        if (linePositions[0].index < linePositions[1].index)
        {
            // Fraction along the spline, e.g. resolution 4, index 1, halfway: 0.25 * 1.5 = 0.375.
            newVolume = (1 / (float)resolution) * ((distAlong / totalDist) + linePositions[0].index);
        }

        //Segment in reverse order
        else
        {
            // Reversed segment measures from the higher index, so the fraction is flipped and
            // based on the lower one.
            newVolume = (1 / (float)resolution) * (1 - (distAlong / totalDist) + linePositions[1].index);
        }

        sourceA.volume = newVolume;
        // Volumes always sum to 1.
        sourceB.volume = 1 - newVolume;

    }


    // Get the closest point on the spline
    Vector3 ClosestPointOnLine(Vector3 vA, Vector3 vB, Vector3 vPoint)
    {
        var toPoint = vPoint - vA;
        var lineDir = (vB - vA).normalized;

        var d = Vector3.Distance(vA, vB);
        var t = Vector3.Dot(lineDir, toPoint);

        // Projection is clamped to the segment ends, so the result never leaves the line between
        // vA and vB.
        if (t <= 0)
            return vA;

        if (t >= d)
            return vB;

        return vA + lineDir * t;
    }

}



// Create class to save segment positions with an index used to calculate the volume
public class LinePoint
{
    public Vector3 position;
    public int index;

    public LinePoint(Vector3 Position, int Index)
    {
        position = Position;
        index = Index;
    }
}
