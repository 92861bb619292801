/*
 * A magnetic box that starts with its attractor deactivated and both its attractor and attractable
 * components disabled, and returns to that state on each reset.
 */
using UnityEngine;

[RequireComponent(typeof(Attractor))]
[RequireComponent(typeof(Attractable))]
public class MetalBox : Resettable
{
    private Attractable OwnAttractable;
    private Attractor OwnAttractor;
    private Collider2D OwnCollider;

    /// <summary>
    /// The components are cached before base.Start and Init, because Init uses the attractor and
    /// attractable.
    /// </summary>
    protected override void Start()
    {
        OwnAttractable = gameObject.GetComponent<Attractable>();
        OwnAttractor = gameObject.GetComponent<Attractor>();
        OwnCollider = gameObject.GetComponent<Collider2D>();
        base.Start();
        Init();
    }

    public override void Reset()
    {
        Init();
        // The collider stays off while base.Reset runs, and the velocity is cleared before it.
        OwnCollider.enabled = false;
        gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        base.Reset();
        OwnCollider.enabled = true;
    }

    public void Init()
    {
        OwnAttractor.Deactivate();
        OwnAttractor.enabled = false;
        OwnAttractable.enabled = false;
    }
}
