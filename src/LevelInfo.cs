using UnityEngine;
using System;

/// <summary>
/// This class specifies one single Level with its basic information.
/// 1. It need to know the scene of the Level, the sceneName is the level name, the sprite is a preview image of the level
/// and ID is the highscore identifier.
/// </summary>
[Serializable]
public class LevelInfo : IComparable<LevelInfo>
{
    public string LevelScene;
    public string LevelName;
    public Sprite LevelImage;
    public long ID;
    public Color LevelColor = Color.white;

    /// <summary>
    /// Orders by name length, then ordinally within equal lengths (so "Level10" comes after
    /// "Level9"), with "Credits" always last.
    /// </summary>
    public int CompareTo(LevelInfo other)
    {
        //add any level with name credits to end of sorting list
        if (LevelName == "Credits")
            return 1;
        // When both are "Credits", the first check already returned 1, so the two are never
        // reported as equal.
        if (other.LevelName == "Credits")
            return - 1;

        if (LevelName.Length == other.LevelName.Length) // if same lenght then compare alphabetically
        {
            return string.Compare(LevelName, other.LevelName, false);
        }
        else
        {
            if(LevelName.Length > other.LevelName.Length)
                return 1;
            else
                return -1;
        }
    }
};
