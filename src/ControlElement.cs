/*
 * Base for panel controls: Reset runs the base reset, then resets each non-null interactable that
 * was handed over through SetConnectedObjects.
 */
using UnityEngine;

[System.Serializable]
public abstract class ControlElement : Resettable
{
    public int Width;
    public int Height;
    private Interactable[] ConnectedObjects;

    public virtual Interactable[] GetConnectedObjects()
    {
        return ConnectedObjects;
    }

    public virtual void SetConnectedObjects(Interactable[] Objects)
    {
        ConnectedObjects = Objects;
    }

    public override void Reset()
    {
        base.Reset();

        // SetConnectedObjects must have run first, because a null array makes this loop throw.
        foreach (var obj in ConnectedObjects)
        {
            if (obj != null)
            {
                obj.Reset();
            }
        }
    }
}
