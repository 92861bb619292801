/*
 * Drives each level object frame by frame with Host.Frame, on the empty engine that EngineTest's
 * constructor provides. Tests set public fields, send collision or panel messages, push control
 * values and call Reset, then check transforms, physics bodies, animator flags, sounds and shader
 * globals. Two helper components serve them: Counter counts its reset callbacks, and Crate records
 * every instance in a static list that spawning tests clear before they count. The Round helpers
 * cut floats to two decimals so traced positions can be compared exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>A level designer's script with a reset field and a reset callback.</summary>
public class Counter : Resettable
{
    /// <summary>
    /// Marked for reset, so Reset puts back the value it held when its start state was taken.
    /// </summary>
    [ResettableField] public int Value;
    /// <summary>
    /// Not marked, so resets leave the count alone and it can record how often the callback ran.
    /// </summary>
    public int Resets;
    [CallOnReset] void Count() => Resets++;
}

/// <summary>A spawnable prop that lists every copy made of it.</summary>
public class Crate : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives each test; tests that count crates clear it first.
    /// </summary>
    public static List<Crate> All = new List<Crate>();
    /// <summary>
    /// Runs for the prefab as well as for every copy, so one entry is the prefab itself.
    /// </summary>
    void Awake() => All.Add(this);
}

public class LevelObjectTests : EngineTest
{
    /// <summary>
    /// Two decimals absorb the float error in traced distances such as 7.071 for half of a 14.142
    /// diagonal.
    /// </summary>
    static float Round(float f) => (float)Math.Round(f, 2);
    static Vector3 Round(Vector3 v) => new Vector3(Round(v.x), Round(v.y), Round(v.z));

    /// <summary>
    /// A second Activate or Deactivate in the same state fires no event, and Reset fires
    /// OnDeactivated only when the door is active.
    /// </summary>
    [Fact]
    public void InteractableChangesStateOnlyOnAChangeAndResetsToItsStart()
    {
        var door = Make<Interactable>();
        door.animator = door.gameObject.AddComponent<Animator>();
        int opened = 0, closed = 0;
        door.OnActivated.AddListener(() => opened++);
        door.OnDeactivated.AddListener(() => closed++);
        // One frame first, so the door is started before it is driven.
        Host.Frame();

        door.Activate();
        door.Activate();
        Assert.True(door.IsActive && door.animator.GetBool("Open"));
        Assert.Equal(1, opened);
        door.Deactivate();
        door.Deactivate();
        Assert.Equal(1, closed);
        door.Toggle();
        Assert.True(door.IsActive);
        Assert.False(door.animator.GetBool("Reset"));

        // The door is active here, so Reset closes it, which is the second close, and raises the
        // animator's Reset flag; the next Reset finds it already closed and fires nothing.
        door.Reset();
        Assert.False(door.IsActive);
        Assert.Equal(2, closed);
        Assert.True(door.animator.GetBool("Reset"));
        door.Reset();
        Assert.Equal((2, 2), (opened, closed));
    }

    [Fact]
    public void ResetRestoresMarkedFieldsAndTransformThenCallsBack()
    {
        // Value 3 and position (1,2,0) are set before the first frame, so they are what Reset
        // restores, while the later 9 and (5,5,0) are undone.
        var counter = Make<Counter>();
        counter.Value = 3;
        counter.transform.position = new Vector3(1, 2, 0);
        Host.Frame();
        counter.Value = 9;
        counter.transform.position = new Vector3(5, 5, 0);
        counter.transform.localScale = new Vector3(2, 2, 2);
        counter.transform.rotation = Quaternion.Euler(0, 0, 90);

        counter.Reset();
        Assert.Equal(3, counter.Value);
        Assert.Equal(new Vector3(1, 2, 0), counter.transform.position);
        Assert.Equal(Vector3.one, counter.transform.localScale);
        Assert.Equal(Quaternion.identity, counter.transform.rotation);
        Assert.Equal(1, counter.Resets);
        // A second reset after Collect still runs the callback, taking the count to 2.
        counter.Collect();
        counter.Reset();
        Assert.Equal(2, counter.Resets);
    }

    [Fact]
    public void MovableResetterStopsItsBodyAndKeepsItKinematicForOneFrame()
    {
        // The resetter sits on the same object as the body, so it can move and stop that body.
        var body = new GameObject("Crate", typeof(MovableResetter)).AddComponent<Rigidbody2D>();
        Host.Frame();
        body.velocity = new Vector2(3, 4);
        body.angularVelocity = 2;
        body.transform.position = new Vector3(7, 0, 0);

        // Position goes back to the start at the origin, both velocities are cleared, and the body
        // turns kinematic; one frame later it is dynamic again.
        body.GetComponent<MovableResetter>().Reset();
        Assert.Equal(Vector3.zero, body.transform.position);
        Assert.Equal((Vector2.zero, 0f, true), (body.velocity, body.angularVelocity, body.isKinematic));
        Host.Frame();
        Assert.False(body.isKinematic);
    }

    [Fact]
    public void MetalBoxStartsAndResetsInert()
    {
        var box = new GameObject("Box", typeof(Rigidbody2D), typeof(BoxCollider2D)).AddComponent<MetalBox>();
        var attractor = box.GetComponent<Attractor>();
        var attractable = box.GetComponent<Attractable>();
        // Set active before the first frame to show that starting forces the box inert anyway.
        attractor.IsActive = true;
        Host.Frame();
        Assert.False(attractor.IsActive || attractor.enabled || attractable.enabled);

        // Everything is turned on and moved so the reset below has state to undo.
        attractor.enabled = attractable.enabled = true;
        attractor.Activate();
        box.transform.position = new Vector3(4, 4, 0);
        box.GetComponent<Rigidbody2D>().velocity = new Vector2(1, 1);
        box.Reset();
        Assert.False(attractor.IsActive || attractor.enabled || attractable.enabled);
        Assert.Equal(Vector3.zero, box.transform.position);
        Assert.Equal(Vector2.zero, box.GetComponent<Rigidbody2D>().velocity);
        Assert.True(box.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void PressMovesBackAndForthAndObeysItsControls()
    {
        // Over 50 frames the head moves 2 units down, reaches -4 after 100, and 50 more bring it
        // back to about -2, so it turns round at -4.
        var press = Level.MakePress();
        Host.Frame();
        Assert.True(press.IsActive);
        Host.Frame(49);
        Assert.Equal(-2, Round(press.Head.transform.localPosition.y));
        Host.Frame(50);
        Assert.Equal(-4, Round(press.Head.transform.localPosition.y));
        Host.Frame(50);
        Assert.InRange(press.Head.transform.localPosition.y, -2.1f, -1.9f);

        // At rotary value 0.5 the head, now rising, moves 0.05 in one frame.
        press.UpdateRotarySwitchValue(0.5f);
        float y = press.Head.transform.localPosition.y;
        Host.Frame();
        Assert.Equal(0.05f, Round(press.Head.transform.localPosition.y - y));

        // Releasing the push button halts the head, and the toggle switch leaves the press active.
        press.UpdatePushButtonValue(false);
        y = press.Head.transform.localPosition.y;
        Host.Frame();
        Assert.Equal(y, press.Head.transform.localPosition.y);
        press.UpdateToggleSwitchValue(true);
        Assert.True(press.IsActive);

        // A slider value of 0.25 places the whole press at y 1.
        press.UpdateStateSlider(0.25f);
        Assert.Equal(new Vector3(0, 1, 0), press.transform.position);
        press.UpdateToggleSwitchValue(false);
        // Reset returns the press and its head to the origin and makes it active again, even after
        // the toggle switch was turned off.
        press.Reset();
        Assert.Equal(Vector3.zero, press.transform.position);
        Assert.Equal(Vector3.zero, press.Head.transform.localPosition);
        Assert.True(press.IsActive);

        // Set horizontal, the head runs along x instead, and after 25 frames at x 1 the body's x
        // scale is 0.5.
        var across = Level.MakePress();
        across.IsVertical = false;
        Host.Frame(25);
        Assert.Equal(1, Round(across.Head.transform.localPosition.x));
        Assert.Equal(0.5f, Round(across.Body.transform.localScale.x));
    }

    [Fact]
    public void PressurePlateActivatesItsTargetsUntilItsResetTime()
    {
        var door = Make<Interactable>();
        var plate = Make<PressurePlate>();
        plate.Targets.Add(door);
        var box = new GameObject("Box");
        // An object on the NoCollision layer does not press the plate.
        var ghost = new GameObject("Ghost") { layer = LayerMask.NameToLayer("NoCollision") };
        Host.Frame();

        plate.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(ghost));
        Assert.False(door.IsActive);
        plate.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(box));
        Assert.True(door.IsActive);
        Assert.Equal(0.5f, plate.transform.localScale.y);
        Host.Frame(40);
        Assert.True(door.IsActive);
        // A second contact while the plate is already down does not switch the door back on.
        door.Deactivate();
        plate.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(box));
        Assert.False(door.IsActive);
        // Eleven more frames, 51 after the press, lift the plate to full height and switch its
        // target off, even though the door was switched on again by hand.
        door.Activate();
        Host.Frame(11);
        Assert.Equal(1, plate.transform.localScale.y);
        Assert.False(door.IsActive);

        door.Deactivate();
        // With StayPressed the door is still on after 100 frames.
        plate.StayPressed = true;
        plate.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(box));
        Host.Frame(100);
        Assert.True(door.IsActive);

        // Resetting straight after a press leaves the plate at full height and the door as it was
        // after 100 frames.
        plate.Reset();
        plate.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(box));
        plate.Reset();
        Host.Frame(100);
        Assert.True(door.IsActive);
        Assert.Equal(1, plate.transform.localScale.y);
    }

    [Fact]
    public void SpawnerSpawnsItsObjectOnlyWhileActive()
    {
        // Earlier tests may have left crates in the static list.
        Crate.All.Clear();
        var spawner = Make<Spawner>();
        spawner.SpawnObject = Prefab<Crate>().gameObject;
        spawner.TimeToSpawn = 0.5f;
        spawner.transform.position = new Vector3(3, 4, 0);
        spawner.transform.rotation = Quaternion.Euler(0, 0, 90);
        // Inactive for 60 frames, the spawner makes nothing; the one entry is the prefab.
        Host.Frame(60);
        Assert.Single(Crate.All);

        // Active, with TimeToSpawn 0.5, it makes two copies in 50 frames, each at the spawner's
        // position and rotation.
        spawner.Activate();
        Host.Frame(50);
        Assert.Equal(3, Crate.All.Count);
        Assert.Equal(spawner.transform.position, Crate.All[2].transform.position);
        Assert.Equal(spawner.transform.rotation, Crate.All[2].transform.rotation);
    }

    [Fact]
    public void StickyHoldsDestroyableObjectsWhileTheyTouch()
    {
        var sticky = Make<Sticky>();
        // Only objects tagged Destroyable are held; the untagged wall stays unparented.
        var crate = new GameObject("Crate") { tag = "Destroyable" };
        var wall = new GameObject("Wall");

        sticky.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(crate));
        sticky.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(wall));
        Assert.Equal(sticky.transform, crate.transform.parent);
        Assert.Null(wall.transform.parent);
        sticky.gameObject.SendMessage("OnCollisionExit2D", new Collision2D(crate));
        Assert.Null(crate.transform.parent);

        // The crate touches a second sticky while still held; leaving the first does not take it
        // from the second, which now holds it.
        var belt = Make<Sticky>();
        sticky.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(crate));
        belt.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(crate));
        sticky.gameObject.SendMessage("OnCollisionExit2D", new Collision2D(crate));
        Assert.Equal(belt.transform, crate.transform.parent);
    }

    [Fact]
    public void TrackJoinsItsNodesIntoLinesAndCurves()
    {
        // The track runs (0,0), (10,10), (20,0): two diagonals of 14.142, 28.28 in all, so 7.071
        // is the midpoint (5,5) of the first and 21.213 that of the second at (15,5).
        var track = Level.MakeTrack(false, TrackNodeType.Normal, TrackNodeType.Normal, TrackNodeType.Normal);
        Assert.Equal(new Vector3(5, 5, 0), Round(track.GetPosition(7.071f)));
        Assert.Equal(28.28f, Round(track.GetLength()));
        Assert.Equal(new Vector3(15, 5, 0), Round(track.GetPosition(21.213f)));
        // Distances beyond the length or below zero throw.
        Assert.Throws<ArgumentException>(() => track.GetPosition(28.3f));
        Assert.Throws<ArgumentException>(() => track.GetPosition(-0.1f));
        Assert.False(track.IsIncomplete());

        // Closing adds the 20-unit segment from (20,0) back to (0,0): 48.28 in all, and 38.284 is
        // 10 units into it, at (10,0).
        track.Closed = true;
        Assert.Equal(48.28f, Round(track.GetLength()));
        Assert.Equal(new Vector3(10, 0, 0), Round(track.GetPosition(38.284f)));

        // With the middle node a Bezier, the path curves from (0,0) towards (10,10) and on to
        // (20,0); its halfway point is (10,5) and its length about 22.96.
        track.Nodes[1].Type = TrackNodeType.Bezier;
        track.Closed = false;
        // A Bezier node at the end of an open track leaves the track incomplete.
        var loose = new GameObject("Node").AddComponent<TrackNode>();
        loose.Type = TrackNodeType.Bezier;
        track.AddNode(loose);
        Assert.True(track.IsIncomplete());
        track.RemoveNode(loose);
        Assert.Equal(new Vector3(10, 5, 0), Round(track.GetPosition(track.GetLength() / 2)));
        Assert.Equal(22.96f, track.GetLength(), 1);
        // Removing a node that is not on the track throws.
        Assert.Throws<ArgumentException>(() => track.RemoveNode(loose));

        Assert.Equal(track.transform, track.AddCar().transform.parent);

        // With the third of four nodes a Bezier, the curve still ends exactly on the last node at
        // (5,0).
        var bend = Level.MakeTrack(false, TrackNodeType.Normal, TrackNodeType.Normal, TrackNodeType.Bezier, TrackNodeType.Normal);
        var at = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(3, 6, 0), new Vector3(5, 0, 0) };
        for (int i = 0; i < at.Length; i++)
            bend.Nodes[i].transform.position = at[i];
        Assert.Equal(at[3], Round(bend.GetPosition(bend.GetLength())));
    }

    /// <summary>
    /// Two Normal nodes make an open track of one diagonal, 14.142 long, with its car moving at the
    /// given speed.
    /// </summary>
    static TrackCar Car(bool closed, float speed)
    {
        var car = Level.MakeTrack(closed, TrackNodeType.Normal, TrackNodeType.Normal).GetComponentInChildren<TrackCar>();
        car.Speed = speed;
        car.IsActive = true;
        return car;
    }

    [Fact]
    public void TrackCarBouncesOnOpenTracksAndLoopsOnClosedOnes()
    {
        // At speed 5, three frames cover 15 units, 0.86 past the 14.14 end, so the car bounces
        // back to 13.28 with speed -5, carrying its slave along as a kinematic body.
        var car = Car(false, 5);
        car.Slave = new GameObject("Slave", typeof(Rigidbody2D));
        Host.Frame(3);
        Assert.Equal((13.28f, -5f), (Round(car.Position), car.Speed));
        Assert.Equal(Round(car.transform.position), Round(car.Slave.transform.position));
        Assert.True(car.Slave.GetComponent<Rigidbody2D>().isKinematic);
        // Three more frames cover 15 units back, 1.72 past the start, so it bounces to 1.72 with
        // speed 5 again.
        Host.Frame(3);
        Assert.Equal((1.72f, 5f), (Round(car.Position), car.Speed));

        car.DeactivateAtEnd = true;
        Host.Frame(3);
        Assert.False(car.IsActive);

        // Closed, at speed 10, 30 units loop once round the 28.28 track and end at 1.72.
        car = Car(true, 10);
        Host.Frame(3);
        Assert.Equal(1.72f, Round(car.Position));

        car = Car(false, 5);
        // On unscaled time one frame still moves it 5 units.
        car.WorksWithUnscaledTime = true;
        Host.Frame();
        Assert.Equal(5.0f, car.Position);

        car = Car(false, 5);
        // With DropObjects the track lets the slave fall as a dynamic body at the end and the car
        // is destroyed a frame later; the Unity equality on a destroyed object makes car == null
        // true.
        car.GetParent().DropObjects = true;
        var slave = new GameObject("Slave", typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
        car.Slave = slave.gameObject;
        Host.Frame(3);
        Assert.False(slave.isKinematic);
        Host.Frame();
        Assert.True(car == null);
    }

    [Fact]
    public void TrackCarFollowsButtonsSlidersAndRotaries()
    {
        // Without the push options the button acts as hold-to-run: pressed starts the car,
        // released stops it.
        var car = Car(false, 5);
        car.IsActive = false;
        car.UpdatePushButtonValue(true);
        Assert.True(car.IsActive);
        car.UpdatePushButtonValue(false);
        Assert.False(car.IsActive);

        // With both options a push and release leaves the car on, and a push while active reverses
        // it to speed -5.
        car.ActivateOnPush = car.ReverseOnPushIfActive = true;
        car.UpdatePushButtonValue(true);
        car.UpdatePushButtonValue(false);
        Assert.True(car.IsActive);
        car.UpdatePushButtonValue(true);
        Assert.Equal(-5, car.Speed);

        // The slider sets the position as a fraction of the 14.14 length, so 0.5 gives 7.07; the
        // rotary value is kept as given.
        car.UpdateStateSlider(0.5f);
        Assert.Equal(7.07f, Round(car.Position));
        car.UpdateRotarySwitchValue(0.25f);
        Assert.Equal(0.25f, car.Value);
    }

    [Fact]
    public void PanelControllerSwapsPanelsAtTheFlip()
    {
        var controller = new GameObject("Panels", typeof(Animator)).AddComponent<PanelController>();
        controller.controlPanel = new GameObject("Control");
        controller.pausePanel = new GameObject("Pause");
        controller.winPanel = new GameObject("Win");
        // Starting hides the win panel.
        Host.Frame();
        Assert.False(controller.winPanel.activeSelf);

        // SwitchPanel only starts the flip animation; the panels swap when the PanelFlipped
        // message arrives.
        controller.SwitchPanel(PanelController.PanelType.PausePanel);
        Assert.True(controller.GetComponent<Animator>().GetBool("Flip"));
        Assert.True(controller.controlPanel.activeSelf);
        controller.gameObject.SendMessage("PanelFlipped");
        Assert.False(controller.controlPanel.activeSelf);
        Assert.True(controller.pausePanel.activeSelf);

        // Switching to the panel already current does not turn it back on after the flip, even
        // though it was turned off by hand.
        controller.pausePanel.SetActive(false);
        controller.SwitchPanel(PanelController.PanelType.PausePanel);
        controller.gameObject.SendMessage("PanelFlipped");
        Assert.False(controller.pausePanel.activeSelf);
    }

    [Fact]
    public void ScreenShakeShakesTheCameraUntilItFadesOrStops()
    {
        // Tagged MainCamera so it is Unity's main camera, and set 10 back so the offset can be
        // measured from (0,0,-10).
        var camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.transform;
        camera.position = new Vector3(0, 0, -10);
        var shaker = Make<ScreenShakeControler>();
        Host.Frame();
        float Offset() => (camera.position - new Vector3(0, 0, -10)).magnitude;

        // With both calls made, the offset stays within 0.5, falls below 0.05 by frame 49 and is
        // zero by frame 51, with the rotation cleared too.
        shaker.Shake(0.5f, 0.5f);
        shaker.Shake(0.2f, 10);
        Host.Frame();
        Assert.InRange(Offset(), 1e-9f, 0.5f);
        Host.Frame(48);
        Assert.InRange(Offset(), 1e-9f, 0.05f);
        Host.Frame(2);
        Assert.Equal(0, Offset());
        Assert.Equal(Quaternion.identity, camera.rotation);

        // An open-ended shake is still running after 250 frames and stops in the frame after
        // StopShake.
        shaker.ShakeUntilFurtherNotice(0.3f);
        Host.Frame(250);
        Assert.InRange(Offset(), 1e-9f, 0.3f);
        shaker.StopShake();
        Host.Frame();
        Assert.Equal(0, Offset());
    }

    [Fact]
    public void PipeBulgeSetsTheShaderObstacleUntilDestroyed()
    {
        // Each frame puts the bulge's position and strength into global shader values, the w of
        // _Obstacle being 100.
        var bulge = Make<PipeBulgeController>();
        bulge.transform.position = new Vector3(1, 2, 3);
        bulge.strength = 0.5f;
        Host.Frame();
        Assert.Equal(new Vector4(1, 2, 3, 100), Shader.GetGlobalVector("_Obstacle"));
        Assert.Equal(0.5f, Shader.GetGlobalFloat("_BulgeStrength"));

        // After the object is destroyed, _Obstacle is set to 100000 in every component.
        UnityEngine.Object.Destroy(bulge.gameObject);
        Host.Frame();
        Assert.Equal(new Vector4(100000, 100000, 100000, 100000), Shader.GetGlobalVector("_Obstacle"));
    }

    /// <summary>Up to the sign of the quaternion, which gives the same rotation.</summary>
    static void AssertNear(Quaternion actual, params Quaternion[] candidates) =>
        Assert.Contains(candidates, q => Math.Abs(q.x * actual.x + q.y * actual.y + q.z * actual.z + q.w * actual.w) > 1 - 1e-5);

    [Fact]
    public void ClockShowsTheSystemTimeAndTicksEachSecond()
    {
        // The hour arm turns 30 degrees per hour, and the minute and second arms 6 degrees per
        // unit, clockwise; both the before and after times are accepted in case a value turns over
        // during the frame.
        var clock = new GameObject("Clock", typeof(AudioSource)).AddComponent<Clock>();
        clock.clock = clock.GetComponent<AudioSource>();
        clock.armHour = new GameObject("Hour").transform;
        clock.armMinute = new GameObject("Minute").transform;
        clock.armSecond = new GameObject("Second").transform;
        var before = DateTime.Now;
        Host.Frame();
        var after = DateTime.Now;
        AssertNear(clock.armHour.rotation, Quaternion.Euler(0, 0, before.Hour * -30), Quaternion.Euler(0, 0, after.Hour * -30));
        AssertNear(clock.armMinute.rotation, Quaternion.Euler(0, 0, before.Minute * -6), Quaternion.Euler(0, 0, after.Minute * -6));
        AssertNear(clock.armSecond.rotation, Quaternion.Euler(0, 0, before.Second * -6), Quaternion.Euler(0, 0, after.Second * -6));

        // Set 6 degrees behind the target, written the long way round; half the way is 3 degrees
        // on, or the whole way if the second turns over during the frame.
        clock.wobble = 0.5f;
        before = DateTime.Now;
        clock.armSecond.rotation = Quaternion.Euler(0, 0, before.Second * -6 - 354);
        Host.Frame();
        after = DateTime.Now;
        AssertNear(clock.armSecond.rotation, before.Second == after.Second ? new[] { Quaternion.Euler(0, 0, before.Second * -6 + 3) } : new[] { Quaternion.Euler(0, 0, before.Second * -6 + 3), Quaternion.Euler(0, 0, before.Second * -6) });

        // For 1.1 seconds, in frames 20 ms apart, a tick plays in a frame only if oldVal changed
        // in it, so one or two ticks sound.
        int ticks = 0;
        for (var end = DateTime.Now.AddSeconds(1.1); DateTime.Now < end; Thread.Sleep(20))
        {
            int second = clock.oldVal;
            Host.Frame();
            bool played = clock.clock.isPlaying && clock.clock.time == 0;
            Assert.Equal(second != clock.oldVal, played);
            if (!played) continue;
            ticks++;
            // Even seconds play at a pitch of 0.8 and odd ones at 1.2, each within 10 percent:
            // 0.72 to 0.88 and 1.08 to 1.32.
            Assert.InRange(clock.clock.pitch, clock.oldVal % 2 == 0 ? 0.72f : 1.08f, clock.oldVal % 2 == 0 ? 0.88f : 1.32f);
        }
        Assert.InRange(ticks, 1, 2);
    }
}
