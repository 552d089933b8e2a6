/*
 * Stands in for the Unity engine's scene loading and splines. Host steps a load each frame.
 */
using System.Linq;
using UnityEngine;

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal int sceneIndex;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Progress rises to 0.9 over a few frames and holds while activation is not allowed.
        public static AsyncOperation LoadSceneAsync(int sceneIndex)
        {
            AsyncOperation load = new AsyncOperation { sceneIndex = sceneIndex };
            Host.loads.Add(load);
            return load;
        }
    }
}

namespace UnityEngine.Splines
{
    // Knots are local to the transform; the spline runs straight from knot to knot.
    public class SplineContainer : MonoBehaviour
    {
        public Vector3[] knots = new Vector3[0];

        // The point at fraction t of the spline's length, in world space.
        public Unity.Mathematics.float3 EvaluatePosition(float t)
        {
            Vector3[] points = knots.Select(transform.TransformPoint).ToArray();
            float left = Mathf.Clamp01(t) * Enumerable.Range(1, points.Length - 1).Sum(i => Vector3.Distance(points[i - 1], points[i]));
            for (int i = 1; i < points.Length; i++)
            {
                float length = Vector3.Distance(points[i - 1], points[i]);
                if (left <= length && length > 0)
                {
                    return Vector3.Lerp(points[i - 1], points[i], left / length);
                }
                left -= length;
            }
            return points[points.Length - 1];
        }
    }
}

namespace Unity.Mathematics
{
    public struct float3
    {
        public float x;
        public float y;
        public float z;

        public static implicit operator Vector3(float3 f) => new Vector3(f.x, f.y, f.z);
        public static implicit operator float3(Vector3 v) => new float3 { x = v.x, y = v.y, z = v.z };
    }
}
