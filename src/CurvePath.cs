using UnityEngine;

/// <summary>
/// A cubic Bezier curve from a start point to an end point, for pieces that fly to a goal.
/// setPoint bends the path upwards in an arc, setPoint2 swings it out sideways first.
/// </summary>
public class CurvePath
{
    private Vector3 p0, p1, p2, p3;

    public CurvePath()
    {
    }

    public void setPoint(Vector3 start, Vector3 end)
    {
        float lift = Mathf.Max(2f, Vector3.Distance(start, end) * 0.5f);
        p0 = start;
        p1 = start + new Vector3((end.x - start.x) * 0.1f, lift, 0f);
        p2 = end + new Vector3((start.x - end.x) * 0.3f, lift * 0.5f, 0f);
        p3 = end;
    }

    public void setPoint2(Vector3 start, Vector3 end)
    {
        float side = start.x <= end.x ? -1f : 1f;
        float swing = Mathf.Max(1.5f, Vector3.Distance(start, end) * 0.4f);
        p0 = start;
        p1 = start + new Vector3(side * swing, -swing * 0.5f, 0f);
        p2 = Vector3.Lerp(start, end, 0.6f) + new Vector3(-side * swing * 0.5f, 0f, 0f);
        p3 = end;
    }

    public Vector3 CalculateBezierPoint(float t)
    {
        t = Mathf.Clamp(t, 0f, 1f);
        float u = 1f - t;
        return p0 * (u * u * u) + p1 * (3f * u * u * t) + p2 * (3f * u * t * t) + p3 * (t * t * t);
    }
}
