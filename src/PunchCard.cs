/*
 * Fills one level card's colour, name and thumbnail from a LevelInfo; a null info leaves the card
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class PunchCard : MonoBehaviour
{
    public Image levelCard;
    public Text levelName;
    public Image levelThumbnail;

    public void SetLevelInfo(LevelInfo info)
    {
        if(info == null)
            return;
        levelCard.color = info.LevelColor;
        levelName.text = info.LevelName;
        levelThumbnail.sprite = info.LevelImage;
    }
}
