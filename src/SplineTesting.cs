/*
 * Spawns testObj at resolution + 1 evenly spaced spline parameters from 0 to 1 and logs each one.
 * With resolution 4 these are 0, 0.25, 0.5, 0.75 and 1.
 */
using UnityEngine;
using UnityEngine.Splines;

public class SplineTesting : MonoBehaviour
{

    [SerializeField] private SplineContainer spline;
    [SerializeField] private int resolution;
    [SerializeField] private GameObject testObj;

    // Start is called before the first frame update
    void Start()
    {
        float segment = (1f / resolution);

        for (int i = 0; i <= resolution; i++)
        {
            Vector3 point = spline.EvaluatePosition(segment * i);
            Debug.Log(segment * i);
            Instantiate(testObj, point, Quaternion.identity);
        }

    }
}
