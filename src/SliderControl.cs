/*
 * Drives connected ISlider components from a UI Slider on sliderHandlerChild. Init caches the
 * ISlider found on each connected object and seeds those sliders and the UI slider with
 * DefaultValue. It also subscribes UpdateConnectedObject to the slider's value changes. From then
 * on, each change pushes the slider value into the cached ISliders while it lies within
 * MinValue..MaxValue. Reset reruns Init at the end of the frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SliderControl : ControlElement
{
    public float MaxValue = 1;
    public float MinValue = 0;
    public float DefaultValue = 0.5f;
    public GameObject sliderHandlerChild;
    private UnityEngine.UI.Slider thisSlider;
    /// <summary>
    /// Parallel to GetConnectedObjects: entry i is the ISlider on connected object i's GameObject,
    /// filled by Init.
    /// </summary>
    private ISlider[] ConnectedISliders;
    // calls init when creating
    protected override void Start()
    {
        Init();
    }
    /// Should be called to trigger slider update. Will setValue on the three state button for each value change.
    public void UpdateConnectedObject()
    {
        // Unity's bool test on an object is false both for null and for a destroyed component.
        if (thisSlider)
        {
            foreach (ISlider connectedSlider in ConnectedISliders)
            {
                if (connectedSlider != null)
                {
                    // A connected ISlider is only updated when the slider's new value lies within
                    // MinValue..MaxValue. Otherwise the change is logged and skipped.
                    if (thisSlider.value >= MinValue && thisSlider.value <= MaxValue)
                    {
                        // Each cached ISlider is written once for every connected object that is
                        // an ISlider, and each connected object that is null or not an ISlider
                        // logs an error.
                        foreach (Interactable connectedObject in GetConnectedObjects())
                        {
                            if (connectedObject != null)
                            {
                                if (connectedObject is ISlider)
                                {
                                    connectedSlider.Value = thisSlider.value;
                                    connectedSlider.UpdateStateSlider(connectedSlider.Value);
                                }
                                else
                                {
                                    Debug.LogError("Connected object does not implement ISlider!");
                                }
                            }
                            else
                            {
                                Debug.LogError("Connected Object is null!");
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("Value not valid (can only be between " + MinValue + " and " + MaxValue + ")!");
                    }
                }
                else
                {
                    Debug.LogError("ISlider is null!");
                }
            }
        }
        else
        {
            Debug.LogError("Owner(Slider) is null!");
        }
    }
    // init function
    private void Init()
    {
        // The UI Slider lives on sliderHandlerChild, not on this object.
        thisSlider = sliderHandlerChild.GetComponent<UnityEngine.UI.Slider>();
        ConnectedISliders = new ISlider[base.GetConnectedObjects().Length];
        for (int i = 0; i < ConnectedISliders.Length; i++)
        {
            ConnectedISliders[i] = base.GetConnectedObjects()[i].gameObject.GetComponent<ISlider>();
            // Each ISlider is seeded with DefaultValue before the UI slider is set.
            ConnectedISliders[i].Value = DefaultValue;
        }
        if (thisSlider)
        {
            // The listener runs on every value change, including the assignment below when it
            // actually changes the value.
            thisSlider.onValueChanged.AddListener(delegate (float f) {                          
                UpdateConnectedObject();
            });
        }
        thisSlider.value = DefaultValue;
        // This explicit push updates connected sliders even when assigning DefaultValue left the
        // value unchanged and so raised no event.
        UpdateConnectedObject();
        return;
    }
    /// <summary>
    /// Resets the slider to its initial value
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        // Init waits for the end of the current frame; until then the slider and connected
        // ISliders keep their current values.
        StartCoroutine(InitEndOfFrame());
    }
    // init eof for reset
    private IEnumerator InitEndOfFrame()
    {
        yield return new WaitForEndOfFrame();
        Init();
    }
}
