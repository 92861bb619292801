using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TrackController : MonoBehaviour
{
    [SerializeField]
    private bool ClosedImpl;
    /// <summary>
    /// Cached segments; null means they are stale and Segments regenerates them on the next access.
    /// </summary>
    private TrackSegment[] CurrentSegments;
    private float[] SegmentLength;

    public List<TrackNode> Nodes = new List<TrackNode>();
    public bool DropObjects = false;

    private TrackSegment[] Segments
    {
        get
        {
            if (CurrentSegments == null)
            {
                GenerateSegments();
            }
            return CurrentSegments;
        }
    }

    /// <summary>
    /// A closed track forms a loop, e.g. the last node connects to the first node.
    /// </summary>
    public bool Closed
    {
        get
        {
            return ClosedImpl;
        }
        set
        {
            // A change of Closed invalidates the cache, since it adds or removes the closing
            // segment.
            if (value != ClosedImpl)
            {
                ClosedImpl = value;
                InvalidateSegments();
            }
        }
    }

    /// <summary>
    /// Appends a new node to the end of the track
    /// </summary>
    /// <param name="node">The new node</param>
    public void AddNode(TrackNode node)
    {
        Nodes.Add(node);
        InvalidateSegments();
    }

    /// <summary>
    /// Removes a node from this track. The node needs to be an element of this track.
    /// </summary>
    /// <param name="node">The node to be removed</param>
    public void RemoveNode(TrackNode node)
    {
        if (!Nodes.Contains(node))
        {
            throw new ArgumentException("The given node is not part of this track");
        }

        Nodes.Remove(node);
        InvalidateSegments();
    }

    /// <summary>
    /// Invalidates the segments, so they are regenerated during the next draw
    /// </summary>
    private void InvalidateSegments()
    {
        CurrentSegments = null;
    }

    /// <summary>
    /// Generates the segments from the current node structure.
    /// The first node is always treated as a normal node and the last node is only treated as normal,
    /// if the track is closed (connected to the first node in this case).
    /// Using a node with type OutControl directly after a node with type Normal or InControl,
    /// results in a linear segment from one node to the other. Curves are generated for more OutControl nodes.
    /// In order to work properly, only normal nodes are allowed as the first element and (in case of a closed track) as the last element.
    /// </summary>
    private void GenerateSegments()
    {
        // First node always needs to be a normal node
        if (Nodes.Count > 0 && Nodes[0].Type != TrackNodeType.Normal)
        {
            Debug.LogWarning("The first node of a track must be a normal node, setting type to normal");
            Nodes[0].Type = TrackNodeType.Normal;
        }
        
        var segments = new List<TrackSegment>();
        var controlPoints = new Stack<Vector3>();

        // If the track is not closed, handle the last node like an outcontrol node
        // Virtually create a point after the last node to generate the last segment properly
        int nodeLength = Nodes.Count >= 2 ? Nodes.Count + (Closed ? 1 : 0) : 0;
        for (int i = 0; i < nodeLength; i++)
        {
            var node = Nodes[i % Nodes.Count];
            // A Normal node ends a segment: one point on the stack gives a line, more give a
            // Bezier curve through all stacked points.
            if (node.Type == TrackNodeType.Normal && controlPoints.Count > 0)
            {
                // Stack cannot be handled by Linq, so manually copy the necessary control points to the array
                if (controlPoints.Count == 1) // If controlPoints contains only one element (is its controlPoint), no control points are required
                {
                    segments.Add(new LinearTrackSegment(controlPoints.Pop(), node.transform.position));
                }
                else 
                {
                    var points = new Vector3[controlPoints.Count + 1];
                    // Popping fills the array from the back, so the points come out in track
                    // order.
                    for (int j = controlPoints.Count - 1; j >= 0; j--)
                    {
                        points[j] = controlPoints.Pop();
                    }
                    points[points.Length - 1] = node.transform.position;

                    segments.Add(new BezierTrackSegment(points));
                }
            }
            // Every node is pushed, so the Normal node that ends a segment is also the first point
            // of the next one.
            controlPoints.Push(node.transform.position);
        }

        // Gernerate segment lengths
        var segmentLength = new float[segments.Count];
        float currentLength = 0;
        for (int i = 0; i < segments.Count; i++)
        {
            currentLength += segments[i].GetLength();
            segmentLength[i] = currentLength;
        }

        // Save generated results
        CurrentSegments = segments.ToArray();
        SegmentLength = segmentLength;
    }

    /// <summary>
    /// Adds a new TrackCar as a child, that automatically moves along this track
    /// </summary>
    /// <returns>The TrackCar created</returns>
    public TrackCar AddCar()
    {
        var gameObject = new GameObject("Car");
        gameObject.transform.parent = this.gameObject.transform;
        gameObject.transform.localPosition = Vector3.zero;

        var component = gameObject.AddComponent<TrackCar>();

        return component;
    }

    public void OnDrawGizmos()
    {
        foreach (var segment in Segments)
        {
            segment.DrawGizmo();
        }
    }

    public float GetLength()
    {
        return Segments.Length > 0 ? SegmentLength[Segments.Length - 1] : 0f;
    }

    public Vector3 GetPosition(float v)
    {
        // GetLength reads Segments first, which regenerates stale lengths. An empty track has no
        // segment, so it cannot be sampled.
        if (v < 0 || v > GetLength())
        {
            throw new ArgumentException("v should be between 0 and the length of this track");
        }

        for (int i = 0; i < Segments.Length; i++)
        {
            if (v <= SegmentLength[i])
            {
                // Converts the track distance into a distance within segment i by subtracting
                // where that segment starts, no longer than the segment, which rounding can pass.
                float start = i > 0 ? SegmentLength[i - 1] : 0;
                return Segments[i].GetPosition(Math.Min(v - start, Segments[i].GetLength()));
            }
        }
        throw new Exception("This should not happen");
    }

    /// <summary>
    /// If this track ends with an incomplete control point, the editor can use this method to treat it properly
    /// </summary>
    public bool IsIncomplete()
    {
        // Throws on a track with no nodes.
        return !(Nodes[Nodes.Count - 1].Type == TrackNodeType.Normal);
    }
}
