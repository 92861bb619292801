using UnityEngine;

/// <summary>
/// This class is used for scriptableObject MagnetBoy/Audio List.
/// </summary>
[CreateAssetMenu(menuName = "MagnetBoy/Audio List")]
public class AudioList : ScriptableObject
{
    public int StartLevel = 0;
    public AudioClip[] Clips;
    public int BPM = 100;
    public int Takt = 4;

    /// <summary>
    /// This method calculates the length of one single beat with the scriptableobject values BPM and Takt.
    /// BPM: Beats per minute
    /// Takt: Beats per bar
    /// </summary>
    public float CalculateBeatLength()
    {
        // Beat length in seconds, scaled by 4/Takt; for example 120 BPM in 4 gives 0.5 s, and in 3
        // it gives about 0.667 s.
        return (60.0f / BPM) * (4.0f / Takt);
    }
}
