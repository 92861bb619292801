using UnityEngine;

/// <summary>
/// Base of a scene's controller: it knows the MagnetBoy prefab and is told when a MagnetBoy dies.
/// </summary>
public abstract class LevelController : MonoBehaviour
{
    public GameObject MagnetBoyPrefab;

    public abstract void MagnetBoyDeath(MagnetBoy magnetBoy);
}
