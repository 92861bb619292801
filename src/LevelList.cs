using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class is used for a scriptableObject asset: every level that the level list and the
/// carousel show, in menu order.
/// </summary>
public class LevelList : ScriptableObject
{
    public List<LevelInfo> AllLevel;
}
