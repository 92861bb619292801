using UnityEngine;

[ExecuteInEditMode]
public class TrackCar : Interactable, IPushButton, IRotarySwitch, ISlider
{
    [ResettableField]
    public float Position;
    [ResettableField]
    public float Speed = 0.05f;
    public bool ActivateOnPush = false;
    public bool ReverseOnPushIfActive = false;
    public bool DeactivateAtEnd = false;
    public GameObject Slave;
    public bool WorksWithUnscaledTime = false;

    private float Timer;

    // PushButton
    public float Value
    {
        get
        {
            // Position as a fraction of the track length; a track of zero length divides by zero
            // here.
            return Position / GetParent().GetLength();
        }

        set
        {
            Position = value * GetParent().GetLength();
        }
    }

    public void Update()
    {
        // if active, but the track car is not moved by fixed update, do it ourselves
        Position = Mathf.Clamp(Position, 0.0f, GetParent().GetLength());
        transform.position = GetParent().GetPosition(Position);
        if (Slave != null) // if something is attached, set its position
        {
            Rigidbody2D body = Slave.GetComponent<Rigidbody2D>();
            if (body != null)
            {
                // The slave body is forced kinematic so that physics does not fight the car's
                // motion.
                body.isKinematic = true;
            }

            if (Application.isPlaying && body != null)
            {
                // MovePosition uses fixedDeltaTime, so do it manually
                if (!WorksWithUnscaledTime)
                    body.MovePosition(transform.position);
                else
                    body.transform.position = transform.position;
            }
            else // if we are editing in the editor, just change the position in the editor
            {
                Slave.transform.position = transform.position;
            }
        }

        // It will be used by the tractcar to follow a path together with timescale 
        if (WorksWithUnscaledTime && IsActive)
        {
            // With unscaled time the car advances in fixed steps of fixedDeltaTime of real time,
            // so it keeps moving while timeScale is 0.
            Timer += Time.unscaledDeltaTime;
            if (Timer >= Time.fixedDeltaTime)
            {
                Timer -= Time.fixedDeltaTime;
                UpdatePosition();
            }
        }
    }

    public void FixedUpdate()
    {
        if (IsActive && !WorksWithUnscaledTime)
            UpdatePosition();
    }

    private void UpdatePosition()
    {
        TrackController parent = GetParent();
        float length = parent.GetLength();
        if (length == 0)
        {
            Position = 0;
            return;
        }
        if (parent.Closed) // for closed track loop around
        {
            // C# % keeps the sign, so a negative speed can give a negative remainder, which the
            // next line wraps back to the end.
            Position = (Position + Speed) % length;
            if (Position < 0)
                Position = length + Position;
        }
        else
        {
            Position += Speed;
            // With DropObjects, passing either end frees the slave for physics and destroys the
            // car, so it does not bounce.
            if (parent.DropObjects && (Position < 0 || Position > length)) // Drop the boxes at the ends of the track
            {
                if (Slave != null)
                {
                    Rigidbody2D body = Slave.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        body.isKinematic = false;
                    }
                    // Update still runs before the destroy at the end of the frame, and would
                    // make a slave it still held kinematic again.
                    Slave = null;
                }
                Destroy(this.gameObject);
            }
            else if (Position > length)
            {
                // Reflects the overshoot back, e.g. a length of 10 and a position of 10.3 become
                // 9.7, and the direction reverses.
                Position = 2 * length - Position;
                Speed = -Speed;
                if (DeactivateAtEnd)
                {
                    Deactivate();
                }
            }
            else if (Position < 0)
            {
                Position = -Position;
                Speed = -Speed;
                if (DeactivateAtEnd)
                {
                    Deactivate();
                }
            }
        }
    }

    public TrackController GetParent()
    {
        // A car must be a child of a TrackController; without one this lookup fails.
        return gameObject.transform.parent.GetComponent<TrackController>();
    }

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.position, 0.2f);
    }

    /// <summary>
    /// Updates the switch value. The CarTrack can only have two states on or off. So you can only use a button or a toggle switch
    /// to use them.
    /// </summary>
    public void UpdatePushButtonValue(bool value)
    {
        if (value && ReverseOnPushIfActive && IsActive)
        {
            Speed = -Speed;
        }
        else if (ActivateOnPush && value && !IsActive || !ActivateOnPush && value != IsActive)
        {
            Toggle();
        }
    }

    public void UpdateStateSlider(float value)
    {
        Value = value;
    }

    public void UpdateRotarySwitchValue(float value)
    {
        Value = value;
    }
}
