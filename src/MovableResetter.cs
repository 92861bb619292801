/*
 * On start this only calls Collect(true, true); base.Start is not run.
 */
using UnityEngine;

public class MovableResetter : Resettable {
    protected override void Start()
    {
        Collect(true, true);
    }
}
