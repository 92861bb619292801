using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ControlPanelTests : EngineTest
{
    [Fact]
    public void HoldDownButtonPaintedByThePanelHoldsItsObjectOnWhilePressed()
    {
        var door = Make<Interactable>();
        var panel = Panel(Prefab<HoldDownButton>(typeof(RectTransform)), 1, 0, door);
        Host.Frame();
        var button = Painted<HoldDownButton>(panel);
        Assert.False(door.IsActive);

        Host.PointerDown(button.gameObject);
        Assert.True(door.IsActive);
        Host.PointerUp(button.gameObject);
        Assert.False(door.IsActive);
    }

    [Fact]
    public void PanelPaintsEachConnectedContainerOnItsGridCell()
    {
        var door = Make<Interactable>();
        var wide = Prefab<HoldDownButton>(typeof(RectTransform));
        wide.Width = 2;
        wide.Height = 1;
        var panel = Panel(wide, 1, 0, door);
        panel.AddElementCointainer(Prefab<LeverElement_Old>(typeof(RectTransform)), null, 0, 1);
        Host.Frame();

        // Only the wide button is painted: the lever container added with no connected objects
        // yields no second ControlElement.
        var painted = Assert.Single(panel.GetComponentsInChildren<ControlElement>());
        var rect = painted.GetComponent<RectTransform>();
        // Cell (1, 0) with width 2 and height 1 maps to x from 1/4 to 3/4 and to the top half, y
        // 0.5 to 1. Zero offsets make the rect fill exactly those anchors.
        Assert.Equal(new Vector2(0.25f, 0.5f), rect.anchorMin);
        Assert.Equal(new Vector2(0.75f, 1), rect.anchorMax);
        Assert.Equal(Vector2.zero, rect.offsetMin);
        Assert.Equal(Vector2.zero, rect.offsetMax);
        Assert.Equal(new Interactable[] { door }, painted.GetConnectedObjects());
    }

    [Fact]
    public void PanelRepositionsReconnectsRemovesAndResetsItsElements()
    {
        var door = Make<Interactable>();
        var lamp = Make<Interactable>();
        var prefab = Prefab<LeverElement_Old>(typeof(RectTransform));
        prefab.Width = prefab.Height = 1;
        var panel = Panel(prefab, 0, 0, door);
        Host.Frame();

        // Elements are addressed by their prefab, not by the painted copy. Cell (3, 1) puts the 1
        // by 1 lever in the last column, x 0.75 to 1, and in the bottom row, y 0 to 0.5.
        panel.RepositionControlElement(prefab, 3, 1);
        var moved = Painted<LeverElement_Old>(panel).GetComponent<RectTransform>();
        Assert.Equal(new Vector2(0.75f, 0), moved.anchorMin);
        Assert.Equal(new Vector2(1, 0.5f), moved.anchorMax);

        panel.ReconnectControlElement(prefab, new[] { lamp });
        var lever = Painted<LeverElement_Old>(panel);
        Assert.Equal(new[] { lamp }, lever.GetConnectedObjects());
        // After the next frame the reconnected copy is still the only element, so no copy from
        // before the reconnect remains beside it.
        Host.Frame();
        Assert.Same(lever, Assert.Single(panel.GetComponentsInChildren<ControlElement>()));

        lever.Toggle();
        Assert.True(lamp.IsActive);
        panel.ResetControlElements();
        Assert.False(lamp.IsActive);

        panel.RemoveElementContainer(prefab);
        Assert.Empty(panel.ElementContainers);
    }

    [Fact]
    public void HoldDownButtonPushesAPressReleasesOnExitAndResetsAtTheEndOfTheFrame()
    {
        var press = Level.MakePress();
        var panel = Panel(Prefab<HoldDownButton>(typeof(RectTransform)), 0, 0, press);
        Host.Frame();
        var button = Painted<HoldDownButton>(panel).gameObject;
        Assert.False(press.IsActive);

        Host.PointerDown(button);
        Assert.True(press.IsActive);
        Host.PointerExit(button);
        Assert.False(press.IsActive);

        Host.PointerDown(button);
        // A reset while the button is still held leaves the press on; the press goes off only
        // after the next frame.
        panel.ResetControlElements();
        Assert.True(press.IsActive);
        Host.Frame();
        Assert.False(press.IsActive);
    }

    /// <summary>
    /// The halves and the own Interactable are parented before MarkAsPrefab. The animator field
    /// points at the button's own Animator, where Reset writes its start state.
    /// </summary>
    static ToggleButton TogglePrefab()
    {
        var button = Prefab<ToggleButton>(typeof(RectTransform), typeof(Animator));
        button.animator = button.GetComponent<Animator>();
        new GameObject("On").AddComponent<ToggleOnHalf>().transform.SetParent(button.transform);
        new GameObject("Off").AddComponent<ToggleOffHalf>().transform.SetParent(button.transform);
        new GameObject("Lamp").AddComponent<Interactable>().transform.SetParent(button.transform);
        Host.MarkAsPrefab(button.gameObject);
        return button;
    }

    [Fact]
    public void ToggleButtonHalvesSwitchItsObjectsAndTheButtonMirrorsTheFirst()
    {
        var press = Level.MakePress();
        var door = Make<Interactable>();
        var opened = 0;
        door.OnActivated.AddListener(() => opened++);
        var panel = Panel(TogglePrefab(), 0, 0, press, door);
        Host.Frame();
        var button = Painted<ToggleButton>(panel);

        // Painting turns on the first object, the press, and leaves the door off, though the
        // door's OnActivated has fired once. Both halves share the button's connected objects.
        Assert.True(press.IsActive);
        Assert.False(door.IsActive);
        Assert.Equal(1, opened);
        Assert.Equal(button.GetConnectedObjects(), button.OnHalf.GetConnectedObjects());
        Assert.Equal(button.GetConnectedObjects(), button.OffHalf.GetConnectedObjects());
        Assert.True(button.OwnInteractable.IsActive);

        // Going by these asserts, OnHalf turns the press off, while OffHalf turns the press and
        // the door on. The button's own Interactable follows the press each time.
        Host.PointerDown(button.OnHalf.gameObject);
        Assert.False(press.IsActive);
        Assert.False(button.OwnInteractable.IsActive);
        Host.PointerDown(button.OffHalf.gameObject);
        Assert.True(press.IsActive);
        Assert.True(door.IsActive);
        Assert.True(button.OwnInteractable.IsActive);

        Host.PointerDown(button.OnHalf.gameObject);
        // Reset after an OnHalf press sets StartInactive. Turning the press on from outside still
        // brings the own Interactable on by the next frame.
        button.Reset();
        Assert.True(button.animator.GetBool("StartInactive"));
        Assert.False(button.animator.GetBool("StartActive"));
        press.Activate();
        Host.Frame();
        Assert.True(button.OwnInteractable.IsActive);
    }

    [Fact]
    public void LeverTogglesEveryConnectedObject()
    {
        var door = Make<Interactable>();
        var lamp = Make<Interactable>();
        var panel = Panel(Prefab<LeverElement_Old>(typeof(RectTransform)), 0, 0, door, lamp);
        Host.Frame();
        var lever = Painted<LeverElement_Old>(panel);

        lever.Toggle();
        Assert.True(lever.IsOn && door.IsActive && lamp.IsActive);
        lever.Toggle();
        Assert.False(lever.IsOn || door.IsActive || lamp.IsActive);
    }

    static GameObject Child(Component parent, string name)
    {
        var child = new GameObject(name, typeof(RectTransform));
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>The press's head speed over one frame after the switch's, in tiles per second.</summary>
    static float Speed(Press press)
    {
        // The first frame lets the switch's setting reach the press before the head is sampled.
        // Rounding to three decimals matches values such as 3.167.
        Host.Frame();
        float y = press.Head.transform.localPosition.y;
        Host.Frame();
        return (float)Math.Round(Math.Abs(press.Head.transform.localPosition.y - y) / Time.deltaTime, 3);
    }

    /// <summary>
    /// The mouse sits 100 units from the origin, at an angle counterclockwise from the x axis: 0
    /// gives (100, 0), and 90 gives about (0, 100).
    /// </summary>
    static void MouseAt(float degrees, bool held = true) =>
        Host.Mouse(100 * Mathf.Cos(degrees * Mathf.Deg2Rad), 100 * Mathf.Sin(degrees * Mathf.Deg2Rad), held);

    [Fact]
    public void RotarySwitchDragSetsThePressSpeedWithinItsLimits()
    {
        var press = Level.MakePress();
        var prefab = Prefab<RotarySwitch>(typeof(RectTransform));
        prefab.HasMinMax = true;
        prefab.DialChild = Child(prefab, "Dial");
        prefab.MinPointerChild = Child(prefab, "Min");
        prefab.MaxPointerChild = Child(prefab, "Max");
        var panel = Panel(prefab, 0, 0, press);
        Host.Frame();
        var rotary = Painted<RotarySwitch>(panel);
        Assert.Equal(1, Speed(press));

        rotary.MouseMovedIn();
        MouseAt(135);
        Host.Frame();
        // Measured clockwise from the 135° grab, the first four fit 1 plus one per 90° turned: 90°
        // is a 45° turn and gives 1.5, 0° gives 2.5, 300° (195°) gives 3.167 and 225° (270°) gives
        // 4. After that, 170° and 200° expect the limits 1 and 4.
        var expected = new Dictionary<float, float> { [90] = 1.5f, [0] = 2.5f, [300] = 3.167f, [225] = 4, [170] = 1, [200] = 4 };
        foreach (var (angle, speed) in expected)
        {
            MouseAt(angle);
            Assert.Equal(speed, Speed(press));
        }
        MouseAt(200, false);
        Host.Frame();

        rotary.Reset();
        Assert.Equal(1, Speed(press));
    }

    [Fact]
    public void RotarySwitch3TurnsTowardThePointerAndSendsItsModeOutput()
    {
        // The camera is tagged MainCamera so that Camera.main finds it.
        new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        var track = Level.MakeTrack(false, TrackNodeType.Normal, TrackNodeType.Normal);
        var car = track.GetComponentInChildren<TrackCar>();
        var prefab = Prefab<RotarySwitch3>(typeof(RectTransform));
        prefab.pointer = new GameObject("Pointer");
        prefab.pointer.transform.SetParent(prefab.transform);
        prefab.mode = RotarySwitch3.Mode.Sinus;
        prefab.endAngle = 180;
        prefab.rotationSpeed = 50;
        prefab.initAngle = 30;
        var panel = Panel(prefab, 0, 0, car);
        Host.Frame();
        var rotary = Painted<RotarySwitch3>(panel);

        // A drag from x 600 to 640 leaves the car at 0. A longer one, from 540 to 640, brings it
        // to 1, and moving on to 440 brings the output back to 0.
        Host.Mouse(600, 960, true);
        Host.Frame();
        Host.Mouse(640, 960, true);
        Host.Frame();
        Assert.Equal(0, car.Value);
        Host.Mouse(640, 960, false);
        Host.Frame();

        Host.Mouse(540, 960, true);
        Host.Frame();
        Host.Mouse(640, 960, true);
        Host.Frame();
        Assert.Equal(1, car.Value, 3);
        Host.Mouse(440, 960, true);
        Host.Frame();
        Assert.Equal(0, rotary.output, 3);
        Host.Mouse(440, 960, false);
        Host.Frame();

        // The second finger down, after the first has lifted, is the only touch.
        rotary.mode = RotarySwitch3.Mode.Modulo;
        Host.Touches(new Touch { fingerId = 1, position = new Vector2(540, 960), phase = TouchPhase.Began });
        Host.Frame();
        Host.Touches(new Touch { fingerId = 1, position = new Vector2(640, 960), phase = TouchPhase.Moved });
        Host.Frame();
        // In Modulo mode the same drag gives 0.5. Narrowing the range to 60..150 gives 1, and
        // 0..360 gives 0.25, each read after a frame.
        Assert.Equal(0.5f, car.Value, 3);
        rotary.startAngle = 60;
        rotary.endAngle = 150;
        Host.Frame();
        Assert.Equal(1, car.Value, 3);
        rotary.startAngle = 0;
        rotary.endAngle = 360;
        Host.Frame();
        Assert.Equal(0.25f, rotary.output, 3);
        rotary.mode = RotarySwitch3.Mode.Binary;
        Host.Touches(new Touch { fingerId = 1, position = new Vector2(590, 910), phase = TouchPhase.Moved });
        Host.Frame();
        Assert.Equal(1, car.Value, 3);
        Host.Touches(new Touch { fingerId = 1, position = new Vector2(640, 960), phase = TouchPhase.Moved });
        Host.Frame();
        Assert.Equal(0, car.Value, 3);

        rotary.Reset();
        // Reset turns the pointer to Euler(0, 180, 30), whose z is initAngle; the components are
        // compared one by one.
        var expected = Quaternion.Euler(0, 180, 30);
        var actual = rotary.pointer.transform.rotation;
        Assert.Equal(new[] { expected.x, expected.y, expected.z, expected.w }, new[] { actual.x, actual.y, actual.z, actual.w });
    }

    [Fact]
    public void SliderSeedsItsTextObjectAndSendsEachMoveWithinItsRange()
    {
        var display = new GameObject("Display", typeof(Text)).AddComponent<TextInteractable>();
        var prefab = Prefab<SliderControl>(typeof(RectTransform));
        prefab.sliderHandlerChild = Child(prefab, "Slider");
        prefab.sliderHandlerChild.AddComponent<Slider>();
        var panel = Panel(prefab, 0, 0, display);
        var errors = new List<string>();
        // Every log message is recorded, whatever its type, so Assert.Empty means nothing was
        // logged at all.
        Application.logMessageReceived += (message, stack, type) => errors.Add(message);
        Host.Frame();
        var slider = Painted<SliderControl>(panel).sliderHandlerChild.GetComponent<Slider>();
        Assert.Equal("0.5", display.GetComponent<Text>().text);

        slider.value = 0.8f;
        Assert.Equal(0.8f, display.Value);
        Assert.Equal("0.8", display.GetComponent<Text>().text);
        Assert.Empty(errors);

        var control = Painted<SliderControl>(panel);
        // The Slider's own 0..1 clamp lets 0.2 through, but with MinValue 0.5 the control rejects
        // it: the display keeps 0.8 and exactly one message names the range. A later 0.6 is
        // accepted.
        control.MinValue = 0.5f;
        slider.value = 0.2f;
        Assert.Equal(0.8f, display.Value);
        Assert.Equal("Value not valid (can only be between 0.5 and 1)!", Assert.Single(errors));
        slider.value = 0.6f;
        Assert.Equal(0.6f, display.Value);
    }
}
