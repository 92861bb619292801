/**
* 
* RotarySwitch
* 
* 
* This class represents a RotarySwitch, wich rotation can be controlled by 
* the Mouse or can have an initial value.
* The provided dial child must have a scale of 2x2x1 to be fitted correctly in the given canvas.
* If the rotary switch has a minimum and maximum, two child pointers have to be added.
* This changes the calculation of the dial position.
* It is important that the rotary switch has an interactable as parent.
* The Mouse can exceed the min/max angle. The mouse position is checked depending on the if both angle are in the pos or neg.
* If this is done, the dial jumps to the chosen angle.
**/
using UnityEngine;
using UnityEngine.UI;

/* Descpription class RotarySwitch */
/* Script that extends ControlElement */
/* Public RotarySwitch Vars in Unity Editor:
 * MinToMaxAngle
 * HasMinMax
 * MinPointerChild
 * MaxPointerChild
 * DialChild
 */
public class RotarySwitch : ControlElement
{
    /* PUBLIC VARS */
    public float MinToMaxAngle = 270; // initial dial angle difference for min/max
    public bool HasMinMax = false;

    // PRIVATE VARS //
    private float StartAngle; // the inital angle on mouse down
    private float MinAngle = 135; // min dial angle
    private float MaxAngle = 225; // max dial angle
    private Transform DialTransform; // dial transform component
    private float NormalizedValue = 0; // dial output value
    private bool MouseHold = false;
    private bool MouseIn = false;

    /* Public RotarySwitch Vars in Unity Editor*/
    public GameObject MinPointerChild; // child for min pointer
    public GameObject MaxPointerChild; // child for max pointer
    public GameObject DialChild; // dial real

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        InitializeChildren();
        // Connected objects get the initial value once at start, before any drag.
        foreach (Interactable i in GetConnectedObjects())
        {
            if (i != null && i is IRotarySwitch)
            {
                ((IRotarySwitch)i).UpdateRotarySwitchValue(NormalizedValue);
                continue;
            }
        }
    }
    // initialize children (positions, size, rotation)
    private void InitializeChildren()
    {
        // The free arc is centred on 0 and the gap on 180. With 270, dif is 135, MinAngle is 135
        // and MaxAngle is NormalizeAngle(-135) = 225, so angles strictly between 135 and 225 are
        // blocked.
        float dif = NormalizeAngle(MinToMaxAngle) / 2;
        MinAngle = NormalizeAngle(dif);
        MaxAngle = NormalizeAngle(-dif);
        // DialTransform must be set here, before ResetDial and the pointer setup below read it.
        DialTransform = DialChild.transform;
        RectTransform switchRectTransform = GetComponent<RectTransform>(); // rotary switch canvas is normally 2x2, 
        // except the preview canvas 4x4, so this script could be changed to work with any size canvas.
        float minLocalSize = 0;
        // The smaller side is used so that the square dial and its pointers fit a canvas that is
        // not square.
        if(switchRectTransform.rect.width < switchRectTransform.rect.height)
        {
            minLocalSize = switchRectTransform.rect.width;
        }
        else
        {
            minLocalSize = switchRectTransform.rect.height;
        }
        RectTransform DialTransformRect = DialTransform.GetComponent<RectTransform>(); // set dial rectangular transform
        // The dial diameter is 80% of the smaller side, and the pointers below are 45% of it long
        // and 6 units thick.
        DialTransformRect.sizeDelta = new Vector2(0.8f * minLocalSize, 0.8f * minLocalSize);
        ResetDial(); // reset the position of the dial
        if (HasMinMax)
        {
            // Min pointer setup
            Transform MinPointerChildTranform = MinPointerChild.transform;
            RectTransform MinPointerChildRectTransform = MinPointerChildTranform.GetComponent<RectTransform>();
            MinPointerChildRectTransform.sizeDelta = new Vector2(0.45f * minLocalSize, 6);
            // The bottom-left pivot, placed at the dial centre, makes each pointer turn about its
            // own start.
            MinPointerChildRectTransform.pivot = new Vector2(0, 0);
            MinPointerChildTranform.position = (Vector2)DialTransform.position;
            // A pointer's length runs along its x axis, so the extra 90 degrees lays it along the
            // dial's up direction at that angle.
            MinPointerChildTranform.rotation = Quaternion.Euler(new Vector3(0, 0, 90 + MinAngle));

            // Max pointer setup
            Transform MaxPointerChildTranform = MaxPointerChild.transform;
            RectTransform MaxPointerChildRectTransform = MaxPointerChildTranform.GetComponent<RectTransform>();
            MaxPointerChildRectTransform.sizeDelta = new Vector2(0.45f * minLocalSize, 6);
            MaxPointerChildRectTransform.pivot = new Vector2(0, 0);
            MaxPointerChildTranform.position = (Vector2)DialTransform.position;
            MaxPointerChildTranform.rotation = Quaternion.Euler(new Vector3(0, 0, 90 + MaxAngle));
        }
    }

    // if mouse is pressed outside of dial cycle, then do nothing. Otherwise get mouse position and calculate relative position in angle, 
    // which is then used to rotate the dial. Also we update the output value.
    private void Update()
    {
        // A drag can only start while the pointer is over the dial (MouseIn), and once started it
        // continues after the pointer leaves.
        if (Input.GetButton("Fire1"))
        {
            if (MouseIn || MouseHold)
            {
                if (!MouseHold)
                {
                    MouseHold = true;

                    Vector2 pos = Input.mousePosition;
                    Vector2 dif = pos - (Vector2)DialTransform.position;

                    // StartAngle holds the offset between the mouse and the dial's current
                    // rotation, so the dial turns by the mouse's movement and does not jump to the
                    // mouse on the first frame.
                    StartAngle = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg;
                    StartAngle -= Mathf.Atan2(DialTransform.right.y, DialTransform.right.x) * Mathf.Rad2Deg;
                }
                else
                {
                    Vector2 pos = Input.mousePosition;
                    Vector2 dif = pos - (Vector2)DialTransform.position;

                    float iAngle = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg - StartAngle;
                    // C# % keeps the sign of the dividend, so the double modulo maps any angle
                    // into [0, 360), for example -30 becomes 330.
                    iAngle = ((iAngle % 360) + 360) % 360;
                    if (IsAngleInBounds(iAngle))
                        DialTransform.rotation = Quaternion.Euler(new Vector3(0, 0, iAngle));
                    else
                    {
                        // Inside the gap the dial snaps to the nearer limit. With 135 and 225, an
                        // angle of 170 goes to 135 and 200 goes to 225.
                        if (Mathf.Abs(iAngle - MinAngle) < Mathf.Abs(iAngle - MaxAngle))
                        {
                            iAngle = MinAngle;
                            DialTransform.rotation = Quaternion.Euler(new Vector3(0, 0, MinAngle));
                        }
                        else
                        {
                            iAngle = MaxAngle;
                            DialTransform.rotation = Quaternion.Euler(new Vector3(0, 0, MaxAngle));
                        }
                    }
                    // The value is taken from the clamped angle, not the raw mouse angle.
                    CalculatePercentageValue(iAngle);
                    UpdateConnectedObjectState();
                }
            }
        }
        // Releasing the button ends the drag wherever the pointer is.
        if (Input.GetMouseButtonUp(0))
        {
            MouseHold = false;
        }
    }

    // reset if controller is reset
    public override void Reset()
    {
        // Connected objects are told the reset value 0 at once.
        base.Reset();
        ResetDial();
        UpdateConnectedObjectState();
    }

    // update connected object
    public void UpdateConnectedObjectState()
    {
        foreach (Interactable i in GetConnectedObjects())
        {
            if (i != null && i is IRotarySwitch)
            {
                ((IRotarySwitch)i).UpdateRotarySwitchValue(NormalizedValue);
                continue;
            }
        }
    }

    // reusing the radio button function. Mouse was found for cycle
    public void MouseMovedIn()
    {
        MouseIn = true;
    }

    // mouse is not over dial
    public void MouseMovedOut()
    {
        MouseIn = false;
    }

    // Helper functios
    private void ResetDial()
    {
        // With limits, the rest position is MinAngle, which maps to value 0.
        if (HasMinMax)
            DialTransform.rotation = Quaternion.Euler(new Vector3(0, 0, MinAngle));
        else
            DialTransform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        NormalizedValue = 0;
    }
    /// <summary>
    /// The value grows as the angle falls. With 135 and 225 the arc is 270, so angle 135 gives 0,
    /// angle 0 gives 0.5 and angle 225 gives 1. Without limits, angle 90 gives 0.75.
    /// </summary>
    private void CalculatePercentageValue(float angle) // calculates the percentage to outer value
    {
        float val = 0;
        if (HasMinMax)
        {
            if (angle > MinAngle && angle < MaxAngle)
            { val = 0; }
            else
            {
                float angleStepW = MinAngle + (360 - MaxAngle);
                // A zero-width arc leaves the value at 0 instead of dividing by zero.
                if (angleStepW != 0)
                {
                    if (angle <= MinAngle)
                        val = (MinAngle - angle) / angleStepW;
                    else
                        val = (MinAngle + (360 - angle)) / angleStepW;
                }
            }
        }
        else
        {
            val = (360 - angle) / 360;
        }
        NormalizedValue = val;
    }
    private bool IsAngleInBounds(float angle)
    {
        if (HasMinMax)
        {
            // The interval is open, so the limits themselves count as in bounds.
            if (angle > MinAngle && angle < MaxAngle)
                return false;
        }
        return true;
    }
    private float NormalizeAngle(float angle)
    {
        return ((angle % 360) + 360) % 360;
    }
}
