/*
 * Tests the player ball's drag-and-flick shot. Load builds a scene with a camera, the ball and the
 * Main object, then switches the level to Playing. Drag and Release send touches through Input,
 * each followed by one frame, and DragLength turns two screen rows into a distance on the board.
 * The tests check the shot velocity, the arrow and ring meshes, the stop event and the speed cap
 * against that distance.
 */
using GameLogic;
using UnityEngine;
using Xunit;

public class PhysicsTests
{
    /// <summary>
    /// Filled by Load from ControlPlayer.Instance and its Rigidbody, so each test must call Load
    /// before using them.
    /// </summary>
    ControlPlayer _player;
    Rigidbody _ball;

    // The camera looking down the board, the ball at z = -8, and Main with Game and LevelManager, playing.
    void Load()
    {
        TestWorld.Load(() =>
        {
            GameObject cam = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            cam.transform.position = new Vector3(0, 16, -16);
            cam.transform.eulerAngles = new Vector3(50, 0, 0);
            GameObject ball = new GameObject("Player", typeof(Rigidbody), typeof(SphereCollider), typeof(ControllBall),
                typeof(ControlPlayer), typeof(SpeedCont)) { tag = "Player" };
            ball.transform.position = new Vector3(0, 0.5f, -8);
            new GameObject("Life", typeof(TextMesh)).transform.SetParent(ball.transform);
            new GameObject("Main", typeof(Game), typeof(LevelManager));
        });
        // Set only after TestWorld.Load returns, because LevelManager.Instance is read from the
        // Main object that the builder creates.
        LevelManager.Instance.LevelState = LevelManager.ELevelState.Playing;
        _player = ControlPlayer.Instance;
        _ball = _player.GetComponent<Rigidbody>();
        // Runs one frame in the Playing state before any touch is sent.
        TestWorld.Frames(1);
    }

    // One finger down the middle column of the screen, from row y1 to row y2.
    static void Drag(float y1, float y2)
    {
        Input.SetTouch(TouchPhase.Began, new Vector2(540, y1));
        TestWorld.Frames(1);
        Input.SetTouch(TouchPhase.Moved, new Vector2(540, y2));
        TestWorld.Frames(1);
    }

    static void Release(float y)
    {
        Input.SetTouch(TouchPhase.Ended, new Vector2(540, y));
        TestWorld.Frames(1);
    }

    static float DragLength(float y1, float y2)
    {
        Ray a = Camera.main.ScreenPointToRay(new Vector2(540, y1)), b = Camera.main.ScreenPointToRay(new Vector2(540, y2));
        // Each ray is cut where it meets the plane y = 0.5, the height the ball is placed at,
        // using t = (0.5 - origin.y) / direction.y, and the distance between the two hit points is
        // returned.
        return ((a.origin + a.direction * ((0.5f - a.origin.y) / a.direction.y)) - (b.origin + b.direction * ((0.5f - b.origin.y) / b.direction.y))).magnitude;
    }

    [Fact]
    public void DragShowsArrowAndPulsingRingAndReleaseFlicksByDragLength()
    {
        Load();
        Mesh arrow = GameObject.Find("ForceMesh").GetComponent<MeshFilter>().mesh;
        Mesh ring = GameObject.Find("ForceCircleMesh").GetComponent<MeshFilter>().mesh;
        // A 10-pixel drag covers less than 0.5 board units, and at that length no meshes appear
        // and the release leaves the ball at rest.
        Drag(900, 890);
        Assert.InRange(DragLength(900, 890), 0.01f, 0.5f);
        Assert.Empty(arrow.vertices);
        Assert.Empty(ring.vertices);
        Release(890);
        Assert.True(_ball.velocity == Vector3.zero);

        Drag(900, 700);
        Assert.Equal(7, arrow.vertices.Length);
        Assert.Equal(102, ring.vertices.Length);
        // The ring's first vertex changes its distance from the centre one frame later, which
        // shows the pulse.
        float r = ring.vertices[0].magnitude;
        TestWorld.Frames(1);
        Assert.NotEqual(r, ring.vertices[0].magnitude);
        Release(700);
        float length = DragLength(900, 700);
        Assert.InRange(length, 0.6f, 3.9f);
        // The flick speed is exactly 6 times the drag length along +z, so a length of 2 gives (0,
        // 0, 12).
        Assert.True(_ball.velocity == new Vector3(0, 0, 6 * length), _ball.velocity.ToString());
        Assert.Empty(arrow.vertices);
    }

    [Fact]
    public void ShotEndsWhenTheBallSleepsOrLeavesTheBoardAndSpeedIsCapped()
    {
        Load();
        int stops = 0;
        _player.BallStopMoveEvnt += () => stops++;
        Drag(900, 860);
        Release(860);
        // A 40-row drag gives a z speed of 3.2 to 4, which puts the drag length between about 0.53
        // and 0.67.
        Assert.InRange(_ball.velocity.z, 3.2f, 4f);
        TestWorld.Seconds(1f);
        Assert.Equal(0, stops);
        TestWorld.Seconds(1.5f);
        Assert.True(_ball.velocity == Vector3.zero);
        Assert.True(stops > 0 && _player.StopMove);
        Assert.InRange(_ball.position.z, -6f, 0f);

        // Puts the ball back at its start and re-enables control before the second shot.
        _player.SetOriginalPos(new Vector3(0, 0.5f, -8));
        _player.ReActiveControl();
        _player.MaxSpeed = 20;
        stops = 0;
        Drag(900, 500);
        Release(500);
        // The 400-row drag is longer than 4 units, and since the launch speed is 6 × 4 = 24, the
        // length is clamped to 4.
        Assert.True(_ball.velocity == new Vector3(0, 0, 24), "drag clamped to 4: " + _ball.velocity);
        TestWorld.Frames(2);
        // Within two frames the speed drops to the MaxSpeed of 20.
        Assert.InRange(_ball.velocity.magnitude, 19.9f, 20f);
        TestWorld.Seconds(1.5f);
        // The ball leaves the board still fast, and the shot ends anyway.
        Assert.True(stops > 0 && _ball.position.z > 13f && _ball.velocity.z > 15f);
    }
}
