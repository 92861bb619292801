/*
 * A UI Text subclass whose Awake only forwards to Text's Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

 public class Touchable : Text
{
    protected override void Awake()
    {



        base.Awake();
    }
}
