using UnityEngine;

/// <summary>
/// Simple script for surfaces that make things stick to it. 
/// 1. Is colliding with something
/// </summary>
[RequireComponent(typeof(Collider2D))]
public class Sticky : MonoBehaviour {
    Transform Transform;

    void Awake()
    {
        Transform = GetComponent<Transform>();
    }

    /// <summary>
    /// Objects tagged Destroyable are parented to this surface on contact, so they move with it.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Destroyable"))
        {
            collision.transform.SetParent(Transform);
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        // Only the surface the object sticks to lets it go. Unparenting to the scene root drops any
        // parent the object had before it touched this surface.
        if (collision.gameObject.CompareTag("Destroyable") && collision.transform.parent == Transform)
        {
            collision.transform.SetParent(null);
        }
    }
}
