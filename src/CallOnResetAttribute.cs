/*
 * Marks methods that Resettable.Collect chains and Resettable.Reset then invokes.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Method)]
public class CallOnResetAttribute : Attribute
{
}
