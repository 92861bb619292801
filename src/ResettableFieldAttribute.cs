using System;
using UnityEngine;

/// <summary>
/// Marks a field whose value Resettable.Collect stores and Reset writes back.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ResettableFieldAttribute : Attribute
{

}
