/*
 * Snapshots state and restores it on demand. Collect runs from Start and uses reflection to record
 * every instance field marked ResettableField. It chains each method marked CallOnReset into one
 * delegate and can store the transform. Reset writes the saved values back, restores the
 * transform, can zero a Rigidbody2D's motion over one frame, and then runs the chained callbacks.
 * Reset restores only what the last Collect captured; with no Collect call it restores nothing and
 * runs no callbacks.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
public abstract class Resettable : MonoBehaviour
{
    readonly Dictionary<FieldInfo, object> valueMap = new Dictionary<FieldInfo, object>();
    private ResetCallback CallOnReset;
    TransformData transformData = new TransformData();
    bool hasTransformData = false;
    bool HasVelocity = false;

    protected virtual void Start()
    {
        Collect();
    }

    public void Collect(bool collectTransform = true, bool resetVelocity = false)
    {
        // Clearing first lets Collect run again: a second call replaces the snapshot instead of
        // adding duplicate keys, which Dictionary.Add would reject.
        this.valueMap.Clear();
        this.CallOnReset = null;
        this.hasTransformData = false;
        // Velocity reset is opt-in, so the Collect call from Start leaves any Rigidbody2D
        // untouched on Reset.
        this.HasVelocity = resetVelocity;

        var type = this.GetType();
        foreach (var field in type.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance))
        {
            // Only the exact attribute type counts, not subclasses of it. Value types are copied,
            // but for reference-type fields only the reference is saved, not the object's
            // contents.
            if (field.GetCustomAttributes(true).Any(att => att.GetType() == typeof(ResettableFieldAttribute)))
            {
                var value = field.GetValue(this);
                this.valueMap.Add(field, value);
            }
        }

        foreach(var method in type.GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance))
        {
            if (method.GetCustomAttributes(true).Any(att => att.GetType() == typeof(CallOnResetAttribute)))
            {
                // CreateDelegate needs a parameterless void method, so a marked method with any
                // other signature throws here.
                var callback = (ResetCallback) Delegate.CreateDelegate(typeof (ResetCallback), this, method);
                if(CallOnReset == null)
                {
                    CallOnReset = callback;
                }
                else
                {
                    CallOnReset += callback;
                }
            }
        }

        if (collectTransform)
        {
            hasTransformData = true;
            // Position and rotation are stored in world space, while scale is local.
            this.transformData.scale = this.transform.localScale;
            this.transformData.position = this.transform.position;
            this.transformData.rotation = this.transform.rotation;
        }
    }

    private delegate void ResetCallback();

    private struct TransformData
    {
        public Vector3 scale;
        public Vector3 position;
        public Quaternion rotation;
    }

    public IEnumerator ResetVelocity(Rigidbody2D rigidbody2d)
    {
        // The body stays kinematic with zero motion until the end of the current frame, then
        // becomes non-kinematic, whatever its earlier setting was.
        rigidbody2d.isKinematic = true;
        rigidbody2d.velocity = Vector2.zero;
        rigidbody2d.angularVelocity = 0;
        yield return new WaitForEndOfFrame();
        rigidbody2d.isKinematic = false;
    }

    public virtual void Reset()
    {
        foreach (var entry in this.valueMap)
        {
            var field = entry.Key;
            var oldValue = entry.Value;
            // Fields are restored before the callbacks run, so CallOnReset methods see the
            // collected values.
            field.SetValue(this, oldValue);
        }

        if (this.hasTransformData)
        {
            this.transform.localScale = transformData.scale;
            this.transform.position = transformData.position;
            this.transform.rotation = transformData.rotation;
        }

        if (this.HasVelocity)
        {
            var rb2d = this.GetComponent<Rigidbody2D>();
            if (rb2d != null) this.StartCoroutine(ResetVelocity(rb2d));
        }

        if(CallOnReset != null)
        {
            CallOnReset();
        }
    }
}
