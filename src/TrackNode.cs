using UnityEngine;

/// <summary>
/// One node of a TrackController's track, at its transform's position.
/// </summary>
public class TrackNode : MonoBehaviour
{
    public TrackNodeType Type;
}
