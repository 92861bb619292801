/*
 * A slider target that stores the slider value and, when its object has a Text component, shows
 * the value as text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextInteractable : Interactable, ISlider {
    [SerializeField]
    private float value;

    public float Value
    {
        get
        {
            return value;
        }

        set
        {
            this.value = value;
        }
    }

    public void UpdateStateSlider(float value)
    {
        Value = value;
        Text display = gameObject.GetComponent<Text>();
        // Unity's bool conversion is false for a missing component.
        if(display)
        {
            display.text = Value.ToString();
        }
    }
	
	void Update () {
	
	}
}
