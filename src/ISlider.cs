    /*
     * Slider target: SliderControl sets Value, then calls UpdateStateSlider with it.
     */
    using UnityEngine;

    public interface ISlider
    {
        float Value { get; set; }

        void UpdateStateSlider(float value);
    }
