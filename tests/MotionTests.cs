/*
 * Drives the controller-model animation and several small motion components through the test host,
 * then reads back positions, animator floats or whether the object was destroyed. Each scene is
 * built inside Host.BuildScene, and frames are advanced with Host.Step or Host.Run. The
 * constructor resets the shared host, so every test starts with an empty scene and fresh device
 * values. ControllerModel and Place are the builders the tests share. FloatClose lets arrays of
 * animator floats be compared with a small tolerance.
 */
using HVRCORE;
using UnityEngine;
using Xunit;

/// <summary>Controller animation and the motion helpers, each on a scene object.</summary>
public class MotionTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so resetting here keeps device inputs, scene
    /// objects and log lines from one test out of the next.
    /// </summary>
    public MotionTests()
    {
        TestHost.Reset();
    }

    /// <summary>
    /// Builds a left controller with a child model that carries both the Animator and
    /// HVR6DOFControllerAnimator, each bound to the left index. The animator is returned and the
    /// parent comes back through out, because the tests read the device pose from the parent and
    /// the animation parameters from the child.
    /// </summary>
    static Animator ControllerModel(out GameObject hand)
    {
        // These locals are assigned inside the BuildScene lambda and read after it returns, which
        // is how the built objects get out of the scene callback.
        Animator animator = null;
        GameObject controller = null;
        Host.BuildScene(() =>
        {
            controller = new GameObject("HVRLeftController");
            controller.AddComponent<HVRController>().controllerIndex = ControllerIndex.LEFT_CONTROLLER;
            GameObject model = new GameObject("Model");
            model.transform.SetParent(controller.transform);
            animator = model.AddComponent<Animator>();
            model.AddComponent<HVR6DOFControllerAnimator>().controllerIndex = ControllerIndex.LEFT_CONTROLLER;
        });
        hand = controller;
        return animator;
    }

    [Fact]
    public void ControllerModelFollowsTouchesPressesTriggerGripAndStick()
    {
        Animator animator = ControllerModel(out GameObject hand);
        DeviceController left = HVRDevice.Left;
        left.Position = new Vector3(-0.2f, 1, 0.3f);
        left.SetTouching(ButtonType.ButtonTrigger, true);
        left.SetPressed(ButtonType.ButtonGrip, true);
        // Grip is set to 80, yet gripPress is expected to read 0.8, so the animator receives the
        // grip value scaled down by a hundred.
        left.Grip = 80;
        Host.Step(2);
        Assert.Equal(new Vector3(-0.2f, 1, 0.3f), hand.transform.position);
        // triggerPress stays 0 because the trigger is only touched. gripTouch reads 1 even though
        // the grip was only pressed, so a press also counts as a touch.
        Assert.Equal(new[] { 1f, 0f, 1f, 0.8f }, new[] { animator.GetFloat("triggerTouch"), animator.GetFloat("triggerPress"), animator.GetFloat("gripTouch"), animator.GetFloat("gripPress") }, new FloatClose());

        left.SetPressed(ButtonType.ButtonTrigger, true);
        left.Trigger = 0.35f;
        left.SetTouching(ButtonType.ButtonStick, true);
        // For stick (0.2, 0.9) the test expects stickL 0.6, stickR 0 and stickD 0.8, so the
        // parameters are derived values rather than the raw axes.
        left.Thumbstick = new Vector2(0.2f, 0.9f);
        Host.Step();
        Assert.Equal(0.35f, animator.GetFloat("triggerPress"));
        Assert.Equal(new[] { 1f, 0.6f, 0f, 0.8f }, new[] { animator.GetFloat("stickTouch"), animator.GetFloat("stickL"), animator.GetFloat("stickR"), animator.GetFloat("stickD") }, new FloatClose());

        left.SetTouching(ButtonType.ButtonStick, false);
        left.SetPressed(ButtonType.ButtonTrigger, false);
        Host.Step();
        // Releasing the stick touch zeroes the stick parameters. Releasing the trigger zeroes
        // triggerPress even though Trigger still holds 0.35.
        Assert.Equal(new[] { 0f, 0f, 0f }, new[] { animator.GetFloat("stickTouch"), animator.GetFloat("stickL"), animator.GetFloat("triggerPress") });

        // A host key press drives the A/X button. By the expected values it also drives
        // triggerPress to full.
        Host.Press(KeyCode.A);
        Assert.Equal(new[] { 1f, 1f, 1f }, new[] { animator.GetFloat("axTouch"), animator.GetFloat("axPress"), animator.GetFloat("triggerPress") });
    }

    [Fact]
    public void OnePressHoldsTheThumbUntilItIsReleased()
    {
        Animator animator = ControllerModel(out _);
        DeviceController left = HVRDevice.Left;
        left.SetTouching(ButtonType.ButtonStick, true);
        Host.Step(2);
        // Pressing B/Y while the stick is touched moves the thumb onto B/Y: byTouch and byPress
        // read 1, and stickTouch drops to 0.
        left.SetPressed(ButtonType.ButtonBY, true);
        Host.Step();
        Assert.Equal(new[] { 1f, 1f, 0f }, new[] { animator.GetFloat("byPress"), animator.GetFloat("byTouch"), animator.GetFloat("stickTouch") });
        // While B/Y is held, new presses of the stick and home are not shown; both still read 0.
        left.SetPressed(ButtonType.ButtonStick, true);
        left.SetPressed(ButtonType.ButtonHome, true);
        Host.Step();
        Assert.Equal(new[] { 0f, 0f }, new[] { animator.GetFloat("stickPress"), animator.GetFloat("homePress") });
        // Releasing B/Y lets the held stick press appear. Home, pressed during the hold, still
        // reads 0.
        left.SetPressed(ButtonType.ButtonBY, false);
        Host.Step();
        Assert.Equal(new[] { 0f, 1f, 0f }, new[] { animator.GetFloat("byPress"), animator.GetFloat("stickPress"), animator.GetFloat("homePress") });
        // Once the stick is also released, the still-held home press shows as 1, so only one press
        // holds the thumb at a time.
        left.SetPressed(ButtonType.ButtonStick, false);
        Host.Step();
        Assert.Equal(new[] { 0f, 1f }, new[] { animator.GetFloat("stickPress"), animator.GetFloat("homePress") });
    }

    /// <summary>
    /// Compares animator floats within 1e-4. GetHashCode returns a constant, so two values that
    /// count as equal never get different hashes.
    /// </summary>
    sealed class FloatClose : System.Collections.Generic.IEqualityComparer<float>
    {
        public bool Equals(float a, float b) { return System.Math.Abs(a - b) < 1e-4f; }
        public int GetHashCode(float f) { return 0; }
    }

    /// <summary>
    /// Creates one object named after T at the given position inside BuildScene, adds T to it and
    /// returns the component for the test to drive.
    /// </summary>
    static T Place<T>(Vector3 position) where T : Component
    {
        T component = null;
        Host.BuildScene(() =>
        {
            GameObject go = new GameObject(typeof(T).Name);
            go.transform.position = position;
            component = go.AddComponent<T>();
        });
        return component;
    }

    [Fact]
    public void PingPongMoveSwingsAlongUpInItsThreeModes()
    {
        // In the default mode the object is near y -0.5 after 2.6 s and near +0.5 five seconds
        // later, so it swings ±0.5 with about 5 s between the extremes.
        PingPongMove one = Place<PingPongMove>(Vector3.zero);
        Host.Run(2.6f);
        Assert.Equal(-0.5f, one.transform.position.y, 1);
        Host.Run(5f);
        Assert.Equal(0.5f, one.transform.position.y, 1);

        TestHost.Reset();
        PingPongMove zero = Place<PingPongMove>(Vector3.zero);
        // Setting pos before the first step changes the starting point: mode 0 is at +0.5 one step
        // later, and mode 2 is at -0.5.
        zero.pos = 0;
        Host.Step();
        Assert.Equal(0.5f, zero.transform.position.y, 1);
        Host.Run(5f);
        Assert.Equal(-0.5f, zero.transform.position.y, 1);
        Host.Run(5f);
        Assert.Equal(0.5f, zero.transform.position.y, 1);

        TestHost.Reset();
        PingPongMove two = Place<PingPongMove>(Vector3.zero);
        two.pos = 2;
        Host.Step();
        Assert.Equal(-0.5f, two.transform.position.y, 1);
        Host.Run(5f);
        Assert.Equal(0.5f, two.transform.position.y, 1);
    }

    [Fact]
    public void TrailItemBowsToItsTargetThenDestroysItself()
    {
        TrailItem trail = Place<TrailItem>(new Vector3(1, 0, 0));
        Host.Step();
        // Init runs after one step. With duration 1, the object is past x 2 at half time although
        // its target has x 1, so the path bows sideways. By 1.1 s in total the object has
        // destroyed itself, which Unity's == null comparison reports.
        trail.Init(1f, Color.red, new Vector3(1, 0, 5));
        Host.Run(0.5f);
        Assert.True(trail.transform.position.x > 2);
        Host.Run(0.6f);
        Assert.True(trail == null);
        // With 20 points the last one equals the end point, and point 9 is expected at (0.5, 1,
        // 0). That is the midpoint of the quadratic curve through these three points: 0.25·start +
        // 0.5·(0,2,0) + 0.25·(2,0,0).
        Vector3[] path = TrailItem.GetCubicBeizerList(Vector3.zero, new Vector3(0, 2, 0), new Vector3(2, 0, 0), 20);
        Assert.Equal(20, path.Length);
        Assert.Equal(new Vector3(2, 0, 0), path[19]);
        Assert.Equal(new Vector3(0.5f, 1, 0), path[9]);
    }

    [Fact]
    public void MoveTestGoesToTheOriginIn6Point5Seconds()
    {
        // Starting at z 13, the object is at 6.5 after 3.25 s and exactly at the origin after 6.75
        // s. That is halfway at half time, consistent with 2 units per second and a stop at the
        // target.
        MoveTest move = Place<MoveTest>(new Vector3(0, 0, 13));
        Host.Run(3.25f);
        Assert.Equal(6.5f, move.transform.position.z, 1);
        Host.Run(3.5f);
        Assert.Equal(Vector3.zero, move.transform.position);
    }

    [Fact]
    public void iTweenPathtestRunsItsPathAtSpeedFourAndFStopsIt()
    {
        // From z 10 the object is between 6 and 6.3 after one second. The F key freezes it, so a
        // further second leaves the position unchanged.
        iTweenPathtest path = Place<iTweenPathtest>(new Vector3(0, 0, 10));
        Host.Run(1f);
        Assert.InRange(path.transform.position.z, 6f, 6.3f);
        Host.Press(KeyCode.F);
        Vector3 at = path.transform.position;
        Host.Run(1f);
        Assert.Equal(at, path.transform.position);
    }

    [Fact]
    public void FlyMoveEndHeadsForItsEndPointAndStopsThere()
    {
        // After 1 s the object is 3 units from the origin. After 5 s it sits exactly at (0, 5,
        // 10), and the host log must contain the component's marker string.
        FlyMoveEnd fly = Place<FlyMoveEnd>(Vector3.zero);
        Host.Run(1f);
        Assert.Equal(3f, fly.transform.position.magnitude, 1);
        Host.Run(4f);
        Assert.Equal(new Vector3(0, 5, 10), fly.transform.position);
        Assert.Contains("Daoodoasondkfj", Host.Log);
    }

    [Fact]
    public void DestoryItimeLivesAFifthOfItsTime()
    {
        // The object survives 0.9 s and is gone by 1.1 s.
        DestoryItime timed = Place<DestoryItime>(Vector3.zero);
        Host.Run(0.9f);
        Assert.False(timed == null);
        Host.Run(0.2f);
        Assert.True(timed == null);
    }

    [Fact]
    public void SwordTrailOpacityFollowsTheSwordsSpeed()
    {
        TrailRenderer trail = null;
        Host.BuildScene(() =>
        {
            GameObject sword = new GameObject("Sword");
            trail = sword.AddComponent<TrailRenderer>();
            sword.AddComponent<SwordTrail>();
        });
        // A first step records the starting position before the sword is moved.
        Host.Step();
        // Moving 0.21 within one frame is expected to give opacity 0.15. The following frame, with
        // no movement, drops it to 0, so opacity is recomputed every frame from the distance
        // moved.
        trail.transform.position += new Vector3(0, 0, 0.21f);
        Host.Step();
        Assert.Equal(0.15f, trail.material.GetFloat("_Opacity"), 3);
        Host.Step();
        Assert.Equal(0f, trail.material.GetFloat("_Opacity"));
    }
}
