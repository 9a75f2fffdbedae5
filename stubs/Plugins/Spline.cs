// Stand-in for SuperSplines' Spline: only the members this project calls. The path is the
// polyline through the child transforms in order; t in 0..1 runs along it by length.
using UnityEngine;

public class Spline : MonoBehaviour
{
    // The value at each control point, by child index.
    public float[] customValues;

    public Vector3 GetPositionOnSpline(float t)
    {
        float f;
        int i = Locate(t, out f);
        return Vector3.Lerp(Point(i), Point(i + 1), f);
    }

    public Quaternion GetOrientationOnSpline(float t)
    {
        float f;
        int i = Locate(t, out f);
        return Quaternion.LookRotation(Point(i + 1) - Point(i));
    }

    public float GetCustomValueOnSpline(float t)
    {
        float f;
        int i = Locate(t, out f);
        return Mathf.Lerp(customValues[i], customValues[i + 1], f);
    }

    // Each segment's nearest point is found exactly, so no refinement iterations are needed.
    public float GetClosestPointParam(Vector3 point, int iterations)
    {
        float total = 0f, best = float.MaxValue, bestLength = 0f;
        for (int i = 0; i + 1 < transform.childCount; i++)
        {
            Vector3 a = Point(i), ab = Point(i + 1) - a;
            float f = Mathf.Clamp01(Vector3.Dot(point - a, ab) / ab.sqrMagnitude);
            float distance = (a + ab * f - point).sqrMagnitude;
            if (distance < best)
            {
                best = distance;
                bestLength = total + ab.magnitude * f;
            }
            total += ab.magnitude;
        }
        return bestLength / total;
    }

    private Vector3 Point(int i)
    {
        return transform.GetChild(i).position;
    }

    private float Length(int i)
    {
        return Vector3.Distance(Point(i), Point(i + 1));
    }

    // Returns the segment (child i to child i + 1) that holds t, and f, the fraction along it.
    private int Locate(float t, out float f)
    {
        int last = transform.childCount - 1;
        float total = 0f;
        for (int s = 0; s < last; s++)
        {
            total += Length(s);
        }
        float d = Mathf.Clamp01(t) * total;
        int i = 0;
        while (i < last - 1 && d > Length(i))
        {
            d -= Length(i);
            i++;
        }
        f = Mathf.Clamp01(d / Length(i));
        return i;
    }
}
