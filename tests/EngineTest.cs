using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine, as a fresh scene.</summary>
public abstract class EngineTest
{
    protected EngineTest() => Host.Clear();

    protected static T Make<T>(string name = null) where T : Component =>
        new GameObject(name ?? typeof(T).Name).AddComponent<T>();

    protected static T Prefab<T>(params Type[] extra) where T : Component
    {
        var prefab = new GameObject(typeof(T).Name, extra).AddComponent<T>();
        Host.MarkAsPrefab(prefab.gameObject);
        return prefab;
    }

    /// <summary>A control panel whose one container holds the prefab at x, y, connected to the objects.</summary>
    protected static ControlPanelManager Panel(ControlElement prefab, int x, int y, params Interactable[] connected)
    {
        var panel = new GameObject("Panel", typeof(RectTransform)).AddComponent<ControlPanelManager>();
        ((RectTransform)panel.transform).sizeDelta = new Vector2(400, 200);
        panel.AddElementCointainer(prefab, connected, x, y);
        return panel;
    }

    protected static T Painted<T>(ControlPanelManager panel) where T : ControlElement
    {
        var painted = panel.GetComponentsInChildren<T>();
        return painted[painted.Length - 1];
    }
}
