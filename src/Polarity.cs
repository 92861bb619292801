/*
 * Two-valued sign that PolarityExt.PolarityToInt maps to -1 or +1.
 */
using UnityEngine;

public enum Polarity
{
    Negative,
    Positive
}
