/*
 * Receiver for the float output that RotarySwitch and RotarySwitch3 send.
 */
using UnityEngine;

public interface IRotarySwitch
{
    void UpdateRotarySwitchValue(float value);
}
