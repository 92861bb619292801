/*
 * Holds the spacing above and below one credits entry, as plain data.
 */
using UnityEngine;

public class CreditsElement : MonoBehaviour
{
    public float SpacingTop = 10;
    public float SpacingBottom = 0;
}
