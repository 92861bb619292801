/*
 * A two-part toggle built from child halves. SetConnectedObjects hands the same connected objects
 * to both halves. A ToggleOffHalf press activates them, or sends true, and a ToggleOnHalf press
 * deactivates them, or sends false. Each half press also drives the parent's OwnInteractable the
 * same way. On Start, and at the end of the frame after Reset, ToggleButton copies the first
 * connected object's IsActive onto OwnInteractable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
public class ToggleButton : ControlElement
{
    /// <summary>
    /// Replaced in SetConnectedObjects by a matching child component when one is found; otherwise
    /// the inspector value is used and must not be null.
    /// </summary>
    public ToggleOnHalf OnHalf;
    public ToggleOffHalf OffHalf;

    /// <summary>
    /// The button's own state: it follows the first connected object, and each half press drives it
    /// too.
    /// </summary>
    public Interactable OwnInteractable;

    public Animator animator; 
    public override void SetConnectedObjects(Interactable[] Objects)
    {   
        base.SetConnectedObjects(Objects);
        foreach(Interactable currentInteractable in base.GetConnectedObjects())
        {
            if(currentInteractable != null)
            {
                // Cycles each object out of its state and back, raising both events and ending
                // where it started, if both guards allow it. For example, an active object raises
                // OnDeactivated and then OnActivated. With a default Interactable, both orders
                // also set its animator's Open trigger.
                if (currentInteractable.IsActive)
                {
                    currentInteractable.Deactivate();
                    currentInteractable.Activate();
                }
                else
                {
                    currentInteractable.Activate();
                    currentInteractable.Deactivate();
                }
            }
        }
        // GetComponentInChildren also searches this GameObject itself, not only its children.
        ToggleOnHalf tOn = base.gameObject.GetComponentInChildren<ToggleOnHalf>();
        if(tOn != null)
        {
            OnHalf = tOn;
        }
        OnHalf.ParentButton = this;
        OnHalf.SetConnectedObjects(base.GetConnectedObjects());

        ToggleOffHalf tOff = base.gameObject.GetComponentInChildren<ToggleOffHalf>();
        if (tOff != null)
        {
            OffHalf = tOff;
        }
        OffHalf.ParentButton = this;
        OffHalf.SetConnectedObjects(base.GetConnectedObjects());

        // Because of that self-search, an Interactable on this GameObject wins over one on a
        // child.
        Interactable t = base.gameObject.GetComponentInChildren<Interactable>();
        if (t != null)
        {
            OwnInteractable = t;
        }
        
    }
    private void Init()
    {
        // Needs at least one connected object; only index 0 decides the state.
        Interactable firstConnected = base.GetConnectedObjects()[0];
        if (firstConnected.IsActive)
        {
            // Under Interactable's default guards, Activate and Deactivate do nothing when
            // OwnInteractable is already in that state.
            OwnInteractable.Activate();
        }
        else
        {
            OwnInteractable.Deactivate();
        }
    }
    // should call init when scene is created
    protected override void Start()
    {
        base.Start();
        Init();
    }
    // resets the button
    public override void Reset()
    {
        // One animator bool is set and the other cleared, after the first connected object.
        Interactable firstConnected = base.GetConnectedObjects()[0];
        // The animator gets the starting state now, while OwnInteractable is set by Init at the
        // end of the frame.
        if (firstConnected.IsActive)
        {
            animator.SetBool("StartActive", true);
            animator.SetBool("StartInactive", false);
        }
        else
        {
            animator.SetBool("StartInactive", true);
            animator.SetBool("StartActive", false);
        }
        StartCoroutine(InitEndOfFrame());
    }
    // Initializes eof for eof init after reset
    private IEnumerator InitEndOfFrame()
    {
        yield return new WaitForEndOfFrame();
        Init();
    }
}
/// <summary>
/// Receives presses through the EventSystem via IPointerDownHandler, so it needs a raycast target
/// to be hit.
/// </summary>
public class ToggleOffHalf : ControlElement, IPointerDownHandler
{
    public ToggleButton ParentButton;
    // Updates connected objects
    public void OnPointerDown(PointerEventData eventData)
    {
        foreach (Interactable i in GetConnectedObjects())
        {
            if (i != null)
            {
                // Objects implementing IToggleSwitch receive the value instead of an Activate
                // call.
                if (i is IToggleSwitch)
                {
                    ((IToggleSwitch)i).UpdateToggleSwitchValue(true);
                }
                else
                {
                    i.Activate();
                }

            }
        }
        // ToggleButton.SetConnectedObjects sets ParentButton, and OwnInteractable must be assigned
        // by the time a press arrives.
        if (ParentButton != null)
        {
            if (ParentButton.OwnInteractable is IToggleSwitch)
            {
                ((IToggleSwitch)ParentButton.OwnInteractable).UpdateToggleSwitchValue(true);
            }
            else
            {
                ParentButton.OwnInteractable.Activate();
            }   
        }
    }

    protected override void Start()
    {
        base.Start();
    }
}
/// <summary>
/// Mirror of ToggleOffHalf with the opposite value: a press sends false or calls Deactivate.
/// </summary>
public class ToggleOnHalf : ControlElement, IPointerDownHandler
{
    public ToggleButton ParentButton;
    // Updates connected objects
    public void OnPointerDown(PointerEventData eventData)
    {
        foreach (Interactable i in GetConnectedObjects())
        {
            if (i != null)
            {
                if (i is IToggleSwitch)
                {
                    ((IToggleSwitch)i).UpdateToggleSwitchValue(false);
                }
                else
                {
                    i.Deactivate();
                }
            }
        }
        if (ParentButton != null)
        {
            if (ParentButton.OwnInteractable is IToggleSwitch)
            {
                ((IToggleSwitch)ParentButton.OwnInteractable).UpdateToggleSwitchValue(false);
            }
            else
            {
                ParentButton.OwnInteractable.Deactivate();
            }
        }
    }
    protected override void Start()
    {

        base.Start();
    }
}
