    /*
     * Contract for objects that take a boolean toggle value and enter toggle mode.
     */
    using UnityEngine;

    public interface IToggle
    {
        void UpdateToggleSwitchValue(bool value);

        void ActivateToggleSwitchMode();
    }
