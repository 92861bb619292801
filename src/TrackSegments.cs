/*
 * Segments turn a distance along a track piece into a world position. LinearTrackSegment
 * interpolates between two points. SampledTrackSegment, at construction, walks the curve of a
 * subclass such as BezierTrackSegment and records pairs of curve parameter and cumulative length,
 * which GetPosition then inverts to find the curve parameter for a distance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class BezierTrackSegment : SampledTrackSegment
{
    public BezierTrackSegment(Vector3[] points) : base(points)
    {
    }

    /// <summary>
    /// Each pass replaces n points by n - 1 blends of neighbours; with three points and v 0.5, the
    /// second pass leaves the point on the quadratic curve.
    /// </summary>
    protected override Vector3 InternalGetPosition(float v)
    {
        // Implement De Casteljau's algorithm
        Vector3[] ps = Points;
        for (int i = ps.Length - 1; i >= 1; i--)
        {
            Vector3[] newPs = new Vector3[i];
            for (int j = 0; j < i; j++)
            {
                newPs[j] = ((1f - v) * ps[j]) + (v * ps[j + 1]);
            }
            ps = newPs;
        }
        return ps[0];
    }
}


public class LinearTrackSegment : TrackSegment
{
    private readonly Vector3 Start;
    private readonly Vector3 End;
    private readonly float Length;

    public LinearTrackSegment(Vector3 start, Vector3 end)
    {
        Start = start;
        End = end;
        Length = (End - Start).magnitude;
    }

    public Vector3 GetPosition(float v)
    {
        // Distance becomes a fraction from 0 to 1: on a segment of length 5, distance 2 gives 0.4.
        v /= Length;
        return ((1f - v) * Start) + (v * End);
    }

    public float GetLength()
    {
        return Length;
    }

    public void DrawGizmo()
    {
        Gizmos.DrawLine(Start, End);
    }
}


public abstract class SampledTrackSegment : TrackSegment
{
    protected readonly Vector3[] Points;
    private readonly float Resolution;

    protected abstract Vector3 InternalGetPosition(float v);

    struct Sample
    {
        /// <summary>
        /// V is the curve parameter, and L is the chord length summed up to it.
        /// </summary>
        public float V;
        public float L;
    }

    private readonly List<Sample> Samples = new List<Sample>();

    public SampledTrackSegment(Vector3[] points, float resolution = 0.1f)
    {
        // Points are assigned before CreateSamples, which evaluates the curve through them.
        Points = points;
        Resolution = resolution;
        CreateSamples();
    }

    private void CreateSamples()
    {
        float v = 0;
        Vector3 lastPos = InternalGetPosition(v);

        float length = 0;

        Samples.Add(new Sample { V = 0, L = 0 });

        while (v < 1)
        {
            float lastV = v;
            Vector3 newPos = lastPos;
            float dist = 0;

            // Tries steps of 0.1, 0.05 and so on down to 0.1/1024, keeping the first whose chord
            // is shorter than Resolution, or the smallest if none is.
            float interval = 0.1f;
            for (int i = 0; i <= 10; i++)
            {
                // Binary search for resolution
                lastV = v + interval;
                newPos = InternalGetPosition(lastV);
                dist = (newPos - lastPos).magnitude;
                if (dist < Resolution)
                {
                    break;
                }
                interval /= 2f;
            }
            // The last step is clamped to v = 1, so the final sample sits at the curve end and its
            // L is the segment length.
            if (lastV > 1f)
            {
                lastV = 1f;
                newPos = InternalGetPosition(lastV);
                dist = (newPos - lastPos).magnitude;
            }

            v = lastV;
            lastPos = newPos;
            length += dist;
            Samples.Add(new Sample { V = v, L = length });
        }
    }

    public Vector3 GetPosition(float p)
    {
        if (p < 0f || p > GetLength())
        {
            throw new ArgumentException("p must be between 0.0 and the segment length");
        }

        // Scans backward for the last sample below p; p = 0 leaves i at -1, which is then clamped
        // to 0.
        int i = Samples.Count - 2;
        for ( ; i >= 0; i--)
        {
            if (p > Samples[i].L)
            {
                break;
            }
        }
        i = i < 0 ? 0 : i;

        // linear interpolation between samples
        float u = (Samples[i + 1].L - p) / (Samples[i + 1].L - Samples[i].L);
        // u is the share of the sample gap still ahead of p: samples (V 0, L 0) and (V 0.05, L
        // 0.1) with p 0.04 give u 0.6 and v 0.02.
        float v = (u * Samples[i].V) + ((1f - u) * Samples[i + 1].V);

        return InternalGetPosition(v);
    }

    public float GetLength()
    {
        return Samples[Samples.Count - 1].L;
    }

    public void DrawGizmo()
    {
        Vector3 lastPos = InternalGetPosition(Samples[0].V);
        for (int i = 1; i < Samples.Count; i++)
        {
            Vector3 newPos = InternalGetPosition(Samples[i].V);
            Gizmos.DrawLine(lastPos, newPos);
            lastPos = newPos;
        }
    }
}
