/*
 * Builds level objects for the tests in the layout a scene gives them: a press with head and body
 * children, and a track whose nodes zigzag along x with one car added.
 */
using UnityEngine;

/// <summary>Level objects built as a scene holds them.</summary>
public static class Level
{
    public static Press MakePress()
    {
        var press = new GameObject("Press").AddComponent<Press>();
        press.Head = new GameObject("Head");
        press.Body = new GameObject("Body");
        press.Head.transform.SetParent(press.transform);
        press.Body.transform.SetParent(press.transform);
        return press;
    }

    /// <summary>Nodes 10 units apart along x, and a car on the track.</summary>
    public static TrackController MakeTrack(bool closed, params TrackNodeType[] types)
    {
        var track = new GameObject("Track").AddComponent<TrackController>();
        track.Closed = closed;
        for (int i = 0; i < types.Length; i++)
        {
            var node = new GameObject("Node").AddComponent<TrackNode>();
            // Even-indexed nodes sit at y 0 and odd ones at y 10, so three nodes make two
            // 14.14-unit diagonals: (0,0), (10,10), (20,0).
            node.transform.position = new Vector3(10 * i, i % 2 == 0 ? 0 : 10, 0);
            node.Type = types[i];
            track.Nodes.Add(node);
        }
        track.AddCar();
        return track;
    }
}
