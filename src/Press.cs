/*
 * A press whose head moves out to MaxTiles and back along one axis every frame it is active, with
 * the body rescaled and moved to follow the head. Start records the root, head and body transforms
 * that Reset puts back. The rotary switch sets the speed, the push button and toggle switch turn
 * motion on and off, and the slider shifts the whole press from its start position.
 */
using UnityEngine;

public class Press : Interactable, IPushButton, IRotarySwitch, ISlider, IToggleSwitch
{
    public bool IsVertical = true;
    public bool PositiveDirection = true;
    public GameObject Head;
    public GameObject Body;
    public int NumberOfBodyElements = 1;
    public float MaxTiles = 4f;
    public float MaxTilesPerSecond = 4f;
    public float StartTilesPerSecond = 2f;
    public bool IsActivatedAtStart = true;

    /// <summary>
    /// Current speed in tiles per second; Start sets it from StartTilesPerSecond and the rotary
    /// switch overrides it.
    /// </summary>
    private float TilesPerSecond = 1f;
    private float DirectionVector = 1f;
    private Vector3 RootStartPosition;
    private Vector3 HeadStartPosition;
    private Vector3 BodyStartPosition;
    private Vector3 BodyStartScale;
    private float TempMovement;
    /// <summary>
    /// Head offset from its start along the travel axis, summed from the per-frame steps.
    /// </summary>
    private float AccumulatedDistance;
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

    void Start () {
        RootStartPosition = transform.position;
        HeadStartPosition = Head.transform.localPosition;
        BodyStartPosition = Body.transform.localPosition;
        BodyStartScale = Body.transform.localScale;
        if (IsActivatedAtStart) Activate();
        // Set after Activate but before the first Update, so the first step already uses the start
        // speed.
        TilesPerSecond = StartTilesPerSecond;
    }
	
	void Update () {
       
        if (IsActive)
        {           
            MovePress();
        }
    }

    private void MovePressPingPong()
    {
        // PingPong folds time into the range 0 to MaxTiles and back; at 2 tiles per second and
        // MaxTiles 4, t = 1 gives 2 and t = 3 gives 2 again.
        float distanceToMove = Mathf.PingPong(Time.time * TilesPerSecond, MaxTiles);

        if (IsVertical)
        {
            float desiredPosition = PositiveDirection ? RootStartPosition.y + distanceToMove : RootStartPosition.y - distanceToMove;
            transform.position = new Vector3(transform.position.x, desiredPosition, transform.position.z);
        }
        else
        {
            float desiredPosition = PositiveDirection ? RootStartPosition.x + distanceToMove : RootStartPosition.x - distanceToMove;
            transform.position = new Vector3(desiredPosition, transform.position.y, transform.position.z);
        }
    }

    private void MovePress()
    {
        // Example: 2 tiles per second at 0.02 s per frame is 0.04 per step, so reaching MaxTiles 4
        // takes 100 frames each way.
        TempMovement = TilesPerSecond * Time.deltaTime * DirectionVector;

        AccumulatedDistance += TempMovement;

        // The direction flips only for the next frame, so the step that crosses a limit is still
        // applied and the head can overshoot by up to one step.
        if (AccumulatedDistance >= MaxTiles) DirectionVector = -1;
        else if (AccumulatedDistance <= 0) DirectionVector = 1;

        if (IsVertical)
        {
            if (PositiveDirection)
            {
                // Translating by the inverse-transformed direction moves the head by the world
                // vector (0, -TempMovement), so here the positive direction travels toward -y.
                Head.gameObject.transform.Translate(Head.gameObject.transform.InverseTransformDirection(0f, -TempMovement, 0f));
                // The body's height becomes half the head's local y after this frame's move, and
                // the body moves by half the step, so its centre covers half the head's travel.
                Body.gameObject.transform.localScale = new Vector3(0.9f, Head.gameObject.transform.localPosition.y / 2, 0.9f); 
                Body.gameObject.transform.Translate(Body.gameObject.transform.InverseTransformDirection(0f, -TempMovement / 2f, 0f));
            }
            else
            {
                // The negative direction mirrors the branch above and moves the head toward +y.
                Head.gameObject.transform.Translate(Head.gameObject.transform.InverseTransformDirection(0f, TempMovement, 0f));
                Body.gameObject.transform.localScale = new Vector3(0.9f, Head.gameObject.transform.localPosition.y / 2, 0.9f);
                Body.gameObject.transform.Translate(Body.gameObject.transform.InverseTransformDirection(0f, TempMovement / 2f, 0f));
            }
        }
        else
        {
            if (PositiveDirection)
            {
                Head.gameObject.transform.Translate(Head.gameObject.transform.InverseTransformDirection(TempMovement, 0f, 0f));
                // The horizontal branches stretch the body on x to half the head's local x.
                Body.gameObject.transform.localScale = new Vector3(Head.gameObject.transform.localPosition.x / 2, 0.9f, 0.9f);
                Body.gameObject.transform.Translate(Body.gameObject.transform.InverseTransformDirection(TempMovement / 2, 0f, 0f));
            }
            else
            {
                // Mirrors the positive horizontal branch and moves the head toward -x.
                Head.gameObject.transform.Translate(Head.gameObject.transform.InverseTransformDirection(-TempMovement, 0f, 0f));
                Body.gameObject.transform.localScale = new Vector3(Head.gameObject.transform.localPosition.x / 2, 0.9f, 0.9f);
                Body.gameObject.transform.Translate(Body.gameObject.transform.InverseTransformDirection(-TempMovement / 2, 0f, 0f));
            }
        }
    }

    private void SetBodyParts()
    {
        for (int i = 0; i < NumberOfBodyElements; i++)
        {
            if (Head != null && Body != null)
            {
                // Copies of Body are placed at 2-unit steps behind the head, for example at 2 and
                // 4 units for two elements, and parented to the head.
                var bodySpawnPos = Head.transform.position;

                if (IsVertical)
                {
                    if (PositiveDirection) bodySpawnPos.y = Head.transform.position.y - (2 * (i + 1));
                    else bodySpawnPos.y = Head.transform.position.y + (2 * (i + 1));
                }
                else
                {
                    if (PositiveDirection) bodySpawnPos.x = Head.transform.position.x - (2 * (i + 1));
                    else bodySpawnPos.x = Head.transform.position.x + (2 * (i + 1));
                }

                GameObject bodyPart = Instantiate(Body, bodySpawnPos, Head.transform.rotation);
                bodyPart.transform.parent = Head.transform;
            }
        }
    }

    public void UpdateRotarySwitchValue(float value)
    {
        // Maps a switch value from 0 to 1 onto 1 to MaxTilesPerSecond: 0 gives 1, 0.5 gives 2.5
        // and 1 gives 4 with the default maximum.
        TilesPerSecond = value * (MaxTilesPerSecond - 1) + 1;
    }

    public void UpdatePushButtonValue(bool value)
    {
        if (value) Activate();
        else Deactivate();
    }

    public void UpdateToggleSwitchValue(bool value)
    {
        if (value) Activate();
        else Deactivate();
    }

    public void UpdateStateSlider(float value)
    {
        // Moves the whole press, not the head: 0.5 with MaxTiles 4 puts the root 2 units from its
        // start, and the accumulated head offset is untouched.
        var posChange = value * MaxTiles;

        if (IsVertical)
        {
            float desiredPosition = PositiveDirection ? RootStartPosition.y + posChange : RootStartPosition.y - posChange;
            transform.position = new Vector3(transform.position.x, desiredPosition, transform.position.z);
        }
        else
        {
            float desiredPosition = PositiveDirection ? RootStartPosition.x + posChange : RootStartPosition.x - posChange;
            transform.position = new Vector3(desiredPosition, transform.position.y, transform.position.z);
        }
    }

    public override void Reset()
    {
        base.Reset();
        transform.position = RootStartPosition;
        Head.transform.localPosition = HeadStartPosition;
        Body.transform.localPosition = BodyStartPosition;
        Body.transform.localScale = BodyStartScale;
        // Clearing the counters restarts the head cycle outward from the start pose.
        DirectionVector = 1;
        TempMovement = 0;
        AccumulatedDistance = 0;
        if (IsActivatedAtStart) Activate();
        else Deactivate();
    }
}
