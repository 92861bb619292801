/*
 * Rotary control driven by the mouse or by one tracked touch. A press within radius of the object
 * latches it. While it is latched, each frame computes the pointer's clockwise angle from world up
 * and eases curAngle toward it. It then clamps the angle, rotates the pointer, and has
 * generateOutput convert the angle by Mode and send it to each connected IRotarySwitch. Reset
 * returns the pointer to initAngle without sending any output.
 */
using System.Linq;
using UnityEngine;


/// <summary>
/// Requires an collider to function
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class RotarySwitch3 : ControlElement {

    public GameObject pointer;
    public Mode mode = Mode.Binary;
    /// <summary>
    /// All angles are in degrees clockwise from world up. startAngle is the lower bound, endAngle
    /// is the upper bound or, when negative, no bound, and initAngle is where Start and Reset place
    /// the pointer.
    /// </summary>
    public float startAngle, initAngle = 0, endAngle;
    public float rotationSpeed;
    /// <summary>
    /// The last value sent to connected objects; only generateOutput writes it.
    /// </summary>
    public float output = 0;
    public Vector3 offset = Vector3.zero;
    public float scale;

    /// <summary>
    /// Latched press flag, held from a press inside radius until release, for mouse and touch
    /// alike.
    /// </summary>
    bool mouseDown;
    float goalAngle = 0, lastAngle = 0, curAngle = 0;
    int touchFingerId = 0;
    Vector2 ScreenTouchPosition = Vector2.zero;
    Vector3 mouseWorldPos;

    /// <summary>
    /// Press radius in world units, measured from the object's position in x and y only.
    /// </summary>
    float radius = 2.0f;
    float gizmoScale = 3.0f;
    float gizmoOffset = -5;

    protected override void Start() {
        this.curAngle = this.initAngle;
        this.goalAngle = curAngle;

        // Every pointer rotation here keeps the y of 180, so curAngle alone sets the dial's
        // direction.
        pointer.transform.rotation = Quaternion.Euler(0, 180, curAngle);
    }

    void Update() {

        
        // With no touches the mouse drives the switch; while any touch exists, only touches are
        // read.
        if(Input.touchCount == 0) {

            if(Input.GetMouseButtonDown(0)) {

                if(((Vector2)transform.position - (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition)).magnitude < radius) {
                    mouseDown = true;
                }
            }

            if(mouseDown) {
                if(Input.GetMouseButtonUp(0)) {
                    mouseDown = false;
                }
            }
        } else {

            // Among the touches that began this frame, the last one inside the radius becomes the
            // tracked finger.
            if(Input.touches.Any((x) => x.phase == TouchPhase.Began)) { // is there a new touch?
            
                foreach (Touch touch in Input.touches) {
                    if(touch.phase == TouchPhase.Began) {
                        if(((Vector2)transform.position - (Vector2)Camera.main.ScreenToWorldPoint(touch.position)).magnitude < radius) {
                            touchFingerId = touch.fingerId;
                            mouseDown = true;
                        }
                    }
                }
            }

            if(mouseDown) {
                // The latch releases when the tracked finger's touch ends or is cancelled.
                TouchPhase phase = Input.touches.First((x) => x.fingerId == touchFingerId).phase;
                if(phase == TouchPhase.Ended || phase == TouchPhase.Canceled) {
                    mouseDown = false;
                } 
            }
        }

        if(mouseDown) {

            if(Input.touchCount == 0) {
                ScreenTouchPosition = Input.mousePosition;
            } else {
                ScreenTouchPosition = Input.touches.First((x) => x.fingerId == touchFingerId).position;
            }

            mouseWorldPos = Camera.main.ScreenToWorldPoint(ScreenTouchPosition);

            // The goal is in 0..360; for example, a pointer directly right of the centre gives 90
            // and one directly left gives 270.
            goalAngle = absNegativeAngle(mouseWorldPos - transform.position);
            // lastAngle keeps the angle from before this frame's step, so Binary mode can tell
            // which way the dial moved.
            lastAngle = curAngle;

            // Each frame closes a fraction rotationSpeed * deltaTime of the shortest gap, so the
            // dial trails the pointer; rotationSpeed 10 at 60 fps closes about a sixth. The result
            // is not wrapped, so moving from 10 toward 350 goes below 0 and meets the startAngle
            // bound below.
            curAngle = Mathf.LerpAngle(curAngle, goalAngle, rotationSpeed * Time.deltaTime);
            
            // A negative endAngle means no upper limit, so only startAngle applies.
            if(endAngle < 0) {
                if(curAngle < startAngle) {
                    curAngle = startAngle;
                }

            } else {
                curAngle = Mathf.Clamp(curAngle, startAngle, endAngle);
            }
            

            pointer.transform.rotation = Quaternion.Euler(0, 180, curAngle);

            // Output is sent only while the switch is held; Start and Reset send none.
            this.generateOutput();
        }

        
        
    }

    /// <summary>
    /// Visualize the bounds and direction of the rotary switch
    /// </summary>
    void OnDrawGizmos() {

        // Initiale Welle: gruen
        if(this.startAngle % 360 == this.endAngle % 360) { // is startangle == endangle?
            // Green marks startAngle and is drawn longer when start and end coincide modulo 360.
            // The z part is pre-divided, so after scaling the line still ends at z = gizmoOffset
            // while x and y reach 3.6 units.
            Gizmos.color = Color.green;
            Gizmos.DrawLine(transform.position + new Vector3(0, 0, -3), transform.position + new Vector3(angleToVector2(this.startAngle).x, angleToVector2(this.startAngle).y, gizmoOffset/1.2f/gizmoScale) * 1.2f * gizmoScale);
        } else {
            
            Gizmos.color = Color.green;
            Gizmos.DrawLine(transform.position + new Vector3(0, 0, -3), transform.position + new Vector3(angleToVector2(this.startAngle).x, angleToVector2(this.startAngle).y, gizmoOffset/gizmoScale) * gizmoScale);
        }

        // Freigabe Welle: rot
        if(this.endAngle >= 0) {
            // Red marks endAngle only when it is non-negative, that is, when an upper bound
            // exists.
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position + new Vector3(0, 0, -3), transform.position + new Vector3(angleToVector2(this.endAngle).x, angleToVector2(this.endAngle).y, gizmoOffset/gizmoScale) * gizmoScale);
        }

        // Linie vom Drehschalter Mittelpunkt zur Maus; weiß
        Gizmos.color = Color.white;
        Gizmos.DrawLine((Vector2)transform.position, (Vector2)mouseWorldPos);
        

        // Letzte gemerkte Winkel: blau
        Gizmos.color = Color.blue;
        // Blue lines show lastAngle and curAngle, 2.4 units long, both ending at z = 5.
        Gizmos.DrawLine(transform.position + new Vector3(0, 0, -3), transform.position + new Vector3(angleToVector2(this.lastAngle).x, angleToVector2(this.lastAngle).y, -gizmoOffset/0.8f/gizmoScale) * 0.8f * gizmoScale);
        Gizmos.color = Color.blue;
        Gizmos.DrawLine(transform.position + new Vector3(0, 0, -3), transform.position + new Vector3(angleToVector2(this.curAngle).x, angleToVector2(this.curAngle).y, -gizmoOffset/0.8f/gizmoScale) * 0.8f * gizmoScale);

        // Mausposition zu Null gelbe Linie
        Gizmos.color = Color.yellow;
        // Yellow runs from the screen's origin to the mouse, both converted through Camera.main.
        Gizmos.DrawLine(Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)), Camera.main.ScreenToWorldPoint(Input.mousePosition));

        // Radius des Drehschalters
        Gizmos.DrawWireSphere(transform.position, radius);
        
    }

    /// <summary>
    /// Returns the clockwise angle from v1 to v2 in 0..360. Vector2.Angle gives the unsigned 0..180
    /// angle, and the sign of the 2D cross product picks the side. For example, v1 up and v2 left
    /// gives 90, which becomes 360 - 90 = 270.
    /// </summary>
    float negativeAngle(Vector2 v1, Vector2 v2) {
        float mag = Vector2.Angle(v1, v2);
        float chk = v1.y * v2.x - v1.x * v2.y;
        if(chk < 0) {
            mag *= -1; mag += 360;
        }
        return mag;
    }

    float absNegativeAngle(Vector2 v) {
        return negativeAngle(new Vector2(0, 1), v);
    }

    /// <summary>
    /// Inverse of absNegativeAngle: sine for x and cosine for y make 0 point up and 90 point right.
    /// </summary>
    Vector2 angleToVector2(float angle) {
        float _rad = angle * Mathf.Deg2Rad;
        return new Vector2(Mathf.Sin(_rad), Mathf.Cos(_rad));
    } 

    private void generateOutput() {

        this.output = 0;

        switch(this.mode) {
            case Mode.Binary:

                // 1 only when the angle grew this frame; an unchanged or falling angle sends 0.
                if(this.curAngle > this.lastAngle) {
                    this.output = 1;
                } else {
                    this.output = 0;
                }

                break;
            case Mode.Cosinus:
                // Both trig modes read curAngle in degrees, so cosine is 1 at startAngle 0 and
                // sine is 1 at 90.
                this.output = Mathf.Cos(curAngle * Mathf.Deg2Rad);
                break;
            case Mode.Sinus:
                this.output = Mathf.Sin(curAngle * Mathf.Deg2Rad);
                break;
            case Mode.Modulo:
                // Modulo divides the current angle by the angle between start and end, a full turn
                // when they point the same way (0 and 360), and sends 0 unless endAngle is positive.
                if(this.endAngle > 0) {
                    // For startAngle 0 and endAngle 90 the span is 90, so curAngle 45 sends 0.5.
                    float span = this.negativeAngle(angleToVector2(this.startAngle), angleToVector2(this.endAngle));
                    this.output = (this.curAngle % 360) / (span > 0 ? span : 360);
                }   else {
                    this.output = 0;
                }
                break;
        }

        // Every connected IRotarySwitch gets the same output; other connected interactables are
        // skipped.
        foreach(Interactable i in GetConnectedObjects()) {
            if(i != null && i is IRotarySwitch) {
                ((IRotarySwitch)i).UpdateRotarySwitchValue(output);
                continue;
            }
        }
    }

    ///<summary>
    /// Resets the switch to its initial angle
    /// </summary>
    public override void Reset() {
        base.Reset();

        // No output is regenerated here, so connected objects keep their last value until the
        // switch is held again.
        curAngle = initAngle;
        goalAngle = curAngle;

        pointer.transform.rotation = Quaternion.Euler(0, 180, curAngle);
    }

    /// <summary>
    /// The modes for the rotary switch
    /// </summary>
    public enum Mode {
        /// <summary>
        /// Binary mode outputs only 0 and 1
        /// </summary>
        Binary,
        /// <summary>
        /// Modulo mode outputs
        /// </summary>
        Modulo,
        /// <summary>
        /// the result of Cos(x)
        /// </summary>
        Cosinus,
        /// <summary>
        /// the result of Sin(x)
        /// </summary>
        Sinus 
    };

}
