/*
 * TrackSegment gives a point at parameter v, a length and a gizmo; TrackNodeType names Normal or
 * Bezier.
 */
using UnityEngine;

public enum TrackNodeType
{
    Normal,
    Bezier
}

public interface TrackSegment
{
    Vector3 GetPosition(float v);
    float GetLength();
    void DrawGizmo();
}
