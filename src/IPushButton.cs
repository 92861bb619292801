    /*
     * Contract for objects that take a boolean push-button value.
     */
    using UnityEngine;

    public interface IPushButton
    {
        void UpdatePushButtonValue(bool value);
    }
