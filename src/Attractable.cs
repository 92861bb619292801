using UnityEngine;

/// <summary>
/// Marks an object that attractors can pull; a MetalBox disables its own.
/// </summary>
public class Attractable : MonoBehaviour
{
}
