/*
 * A plate pressed by a collision with anything outside the NoCollision layer while it is not
 * already pressed: it halves its height, fires the Press trigger and activates each target. Unless
 * StayPressed is set, a coroutine restores the height and deactivates the targets after ResetTime
 * seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// This PressurePlate works via Physics. It only works if it got a RigidBody! 
/// Use the FollowPlatform prefab as your template to get a PressurePlate.
/// 1. Holds Targets that it can press
/// </summary>
public class PressurePlate : Resettable
{
    public List<Interactable> Targets;
    [ResettableField]
    public float ResetTime = 1f;
    [ResettableField]
    public bool StayPressed;
    [ResettableField]
    private bool Pressed;

    private float originalYScale;
    private Coroutine waitCoroutine;
    public Animator animator;

    protected override void Start()
    {
        base.Start();
        // Read after base.Start; the pressed scale is always half this value, so repeated presses
        // do not shrink it further.
        originalYScale = transform.localScale.y;
    }

    private IEnumerator WaitAndReset()
    {
        yield return new WaitForSeconds(ResetTime);

        Pressed = false;
        transform.localScale = new Vector3(transform.localScale.x, originalYScale, transform.localScale.z);
        foreach (Interactable target in Targets)
            target.Deactivate();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.layer != LayerMask.NameToLayer("NoCollision") && !Pressed)
        {
            transform.localScale = new Vector3(transform.localScale.x, originalYScale / 2, transform.localScale.z);
            if (!StayPressed)
                waitCoroutine = StartCoroutine(WaitAndReset());

            Pressed = true;
            if(animator != null)
            {
                animator.SetTrigger("Press");
            }
            foreach (Interactable target in Targets)
                target.Activate();
        }       
    }
    
    public override void Reset()
    {
        // Stopping the pending wait keeps an earlier press from deactivating the targets after the
        // reset.
        if (waitCoroutine != null)
        {
            StopCoroutine(waitCoroutine);
        }

        if (animator != null)
        {
            animator.SetTrigger("Reset");
        }

        // Cleared before base.Reset so the plate can be pressed again.
        Pressed = false;

        base.Reset();
    }
}
