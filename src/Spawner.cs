using UnityEngine;

/// <summary>
/// Dieser Spawner erzeugt ein Prefab in einem gewissen laufenden Intervall.
/// 1. Wird ein Prefab erzeugt
/// </summary>
public class Spawner : Interactable
{
    public GameObject SpawnObject;
    [ResettableField]
    public float TimeToSpawn = 2f;
    [ResettableField]
    private float Timer;
    private Transform Trans;

    protected override void Start()
    {
        base.Start();
        Trans = GetComponent<Transform>();
    }

    /// <summary>
    /// The timer keeps counting while inactive, so a spawn can happen on the first frame after
    /// activation.
    /// </summary>
    void Update () {
        Timer += Time.deltaTime;

        if (IsActive && Timer >= TimeToSpawn)
        {
            // The timer goes to zero instead of subtracting TimeToSpawn, so the time beyond the
            // interval is dropped.
            Timer = 0;
            Instantiate(SpawnObject, Trans.position, Trans.rotation);
        }
        
    }
}
