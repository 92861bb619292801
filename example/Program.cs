// Does Unity's part for one level: builds the objects its scene would hold, with the fields the
// inspector would set, then plays 3 s of frames. The button is held for the first second and the
// slider is moved to 0.75 at 2 s.
using System;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };

        var press = new GameObject("Press").AddComponent<Press>();
        press.Head = new GameObject("Head");
        press.Body = new GameObject("Body");
        press.Head.transform.SetParent(press.transform);
        press.Body.transform.SetParent(press.transform);

        var track = new GameObject("Track").AddComponent<TrackController>();
        // Three nodes from (0, 0) to (10, 0), added in list order, with the middle one at (5, 5)
        // set to Bezier.
        foreach (var (x, y, type) in new[] { (0f, 0f, TrackNodeType.Normal), (5f, 5f, TrackNodeType.Bezier), (10f, 0f, TrackNodeType.Normal) })
        {
            var node = new GameObject("Node").AddComponent<TrackNode>();
            node.transform.position = new Vector3(x, y, 0);
            node.Type = type;
            track.Nodes.Add(node);
        }
        var car = new GameObject("Car").AddComponent<TrackCar>();
        car.transform.SetParent(track.transform);

        var button = new GameObject("HoldDownButton", typeof(RectTransform)).AddComponent<HoldDownButton>();
        button.Width = 1;
        button.Height = 1;
        // Marked as an asset, this original gets no Start or Update; the copy found under the
        // panel after the first frame is the one pressed.
        Host.MarkAsPrefab(button.gameObject);
        var slider = new GameObject("SliderControl", typeof(RectTransform)).AddComponent<SliderControl>();
        slider.Width = 2;
        slider.Height = 1;
        // The Slider on this child is what gets moved at 2 s, read from the panel's copy rather
        // than from this original.
        slider.sliderHandlerChild = new GameObject("Slider", typeof(RectTransform), typeof(Slider));
        slider.sliderHandlerChild.transform.SetParent(slider.transform);
        Host.MarkAsPrefab(slider.gameObject);

        var panel = new GameObject("ControlPanel", typeof(RectTransform)).AddComponent<ControlPanelManager>();
        panel.ElementContainers.Add(new ControlPanelManager.ElementContainer { ControlElement = button, ConnectedObjects = new Interactable[] { press }, XPosition = 0, YPosition = 0 });
        panel.ElementContainers.Add(new ControlPanelManager.ElementContainer { ControlElement = slider, ConnectedObjects = new Interactable[] { car }, XPosition = 1, YPosition = 0 });

        // One frame first, so every script has had its Start before the controls are looked up and
        // pressed.
        Host.Frame();
        // Searched for under the panel, so neither result is the original marked as a prefab
        // above, since those originals have no parent.
        var paintedButton = panel.GetComponentInChildren<HoldDownButton>().gameObject;
        var paintedSlider = panel.GetComponentInChildren<SliderControl>().sliderHandlerChild.GetComponent<Slider>();
        // Pressed before the loop, so the button counts as held from the first of the 150 frames.
        Host.PointerDown(paintedButton);
        bool held = true;
        // 150 frames of 0.02 s make the 3 s.
        for (int frame = 1; frame <= 150; frame++)
        {
            Host.Frame();
            // Every 25th frame, six lines in all; the state is printed before this frame's release
            // or slider change, so the line at frame 50 still shows held=True.
            if (frame % 25 == 0)
                Console.WriteLine($"t={frame * Time.deltaTime:F1}s held={held,-5} head={press.Head.transform.position} car={car.transform.position} at {car.Position:F2} of {track.GetLength():F2} along the track");
            // Frame 50 closes the first second, so the button is released here.
            if (frame == 50)
            {
                Host.PointerUp(paintedButton);
                held = false;
            }
            // Frame 100 is 2 s; the value is set after that frame ran and after its line was
            // printed.
            if (frame == 100) paintedSlider.value = 0.75f;
        }
    }
}
