/*
 * Keeps a lever's on or off state; each Toggle flips it and switches every connected Interactable
 * to match.
 */
using UnityEngine;


public class LeverElement_Old : ControlElement
{
    [ResettableField]
    public bool IsOn = false;

    /// <summary>
    /// An empty override, so the base Start does not run.
    /// </summary>
    protected override void Start()
    {
    }

    public void Toggle()
    {
        IsOn = IsOn == false;
        UpdateConnectedObjectState();
    }

    public void UpdateConnectedObjectState()
    {
        if (IsOn)
        {
            foreach (Interactable item in GetConnectedObjects())
            {
                item.Activate();
            }
        }
        else
        {
            foreach (Interactable item in GetConnectedObjects())
            {
                item.Deactivate();
            }
        }
    }
}
