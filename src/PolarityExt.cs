/*
 * Maps Polarity to a sign: Positive gives 1, Negative gives -1, and any other cast value gives 0.
 */
using UnityEngine;

public static class PolarityExt
{
    public static int PolarityToInt(Polarity polarity)
    {
        switch (polarity)
        {
            case Polarity.Positive: return 1;
            case Polarity.Negative: return -1;
            default: return 0;
        }
    }
}
