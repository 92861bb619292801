/*
 * A resettable on/off component. Activate and Deactivate flip IsActive and raise OnActivated or
 * OnDeactivated only when CanActivate or CanDeactivate allow it, and subclasses can override those
 * guards. IsActive is a ResettableField, so Reset restores the value captured by Collect and
 * raises the event that matches the change.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[System.Serializable]
public class Interactable : Resettable
{
    [Header("Interactable")]
    [ResettableField]
    public bool IsActive;
    public UnityEvent OnActivated;
    public UnityEvent OnDeactivated;
    public Animator animator;

    public void Activate()
    {
        if (CanActivate())
        {
            // Open fires only on a change from inactive to active, but the event still fires under
            // an overriding guard.
            if (animator != null && !IsActive)
            {
                animator.SetTrigger("Open");
            }
            
            OnActivated.Invoke();
            IsActive = true;
        }
    }

    public void Deactivate()
    {
        if (CanDeactivate())
        {
            OnDeactivated.Invoke();
            IsActive = false;
        }
    }

    public void Toggle()
    {
        if (IsActive && CanDeactivate()) Deactivate();
        else if (!IsActive && CanActivate()) Activate();
    }

    public virtual bool CanActivate()
    {
        return !IsActive;
    }

    public virtual bool CanDeactivate()
    {
        return IsActive;
    }

    public override void Reset()
    {
        var wasActive = IsActive;

        base.Reset();

        if (animator != null)
        {
            animator.SetTrigger("Reset");
        }

        // Events fire only on a real change, e.g. active now and inactive when collected raises
        // OnDeactivated.
        if (wasActive != IsActive)
        {
            if (wasActive)
            {
                
                OnDeactivated.Invoke();
            }
            else
            {
                OnActivated.Invoke();
            }
        }
    }
}
