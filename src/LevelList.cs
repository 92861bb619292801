using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class is used for scriptableObject MagnetBoy/Level List: every level in menu order.
/// </summary>
[CreateAssetMenu(menuName = "MagnetBoy/Level List")]
public class LevelList : ScriptableObject
{
    public List<LevelInfo> AllLevel;
}
