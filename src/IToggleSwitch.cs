    /*
     * Takes true or false from ToggleOffHalf or ToggleOnHalf presses in place of Activate or
     * Deactivate.
     */
    using UnityEngine;

    public interface IToggleSwitch
    {
        void UpdateToggleSwitchValue(bool value);
    }
