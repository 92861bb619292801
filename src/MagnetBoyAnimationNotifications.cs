using UnityEngine;

/// <summary>
/// Receives the MagnetBoy's animation events; the title screen removes it from the copies it spawns.
/// </summary>
public class MagnetBoyAnimationNotifications : MonoBehaviour
{
}
