using UnityEngine;

/// <summary>
/// Marks where the title screen spawns MagnetBoys.
/// </summary>
public class SpawnZone : MonoBehaviour
{
}
