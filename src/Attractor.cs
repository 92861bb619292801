using UnityEngine;

/// <summary>
/// An Interactable that attracts; a MetalBox deactivates and disables its own.
/// </summary>
public class Attractor : Interactable
{
}
