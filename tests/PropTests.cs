using GameLogic;
using GameLogic.Prop;
using UnityEngine;
using Xunit;

// Each prop of the shipped levels met by the real ball, with the game playing.
public class PropTests
{
    // Scene 0 with level N as the game loads it, started from the menu; gives the ball.
    static Rigidbody Play(int level)
    {
        TestWorld.Load(Scenes.BuildGame);
        LevelManager.Instance.UseThisLvID = true;
        LevelManager.Instance.LevelID = level;
        TestWorld.Frames(1);
        Program.Run("tap Canvas/MenuUI/StartBtn");
        return ControlPlayer.Instance.GetComponent<Rigidbody>();
    }

    static Transform Find(int level, string name)
    {
        return GameObject.Find("Level_" + level + "/" + name).transform;
    }

    [Fact]
    public void BombHitsTargetsInReachThenChainsTheOtherBomb()
    {
        Rigidbody ball = Play(3);
        LevelTarget near = Find(3, "Target_1").GetComponent<LevelTarget>(), left = Find(3, "Target_2").GetComponent<LevelTarget>(),
            far = Find(3, "Target_3").GetComponent<LevelTarget>();
        GameObject first = Find(3, "Bomb_1").gameObject, second = Find(3, "Bomb_2").gameObject;
        ball.velocity = new Vector3(-1.5f, 0, 5); // into Bomb_1, clear of Target_1
        TestWorld.WaitFor(() => !first.activeSelf);
        Assert.True(left.HitReasonIsPlayer && left.Rigidbody.velocity.x < 0); // in reach: hit and pushed away
        Assert.False(near.HitReasonIsPlayer || far.HitReasonIsPlayer);
        Assert.True(second.activeSelf);
        TestWorld.Seconds(0.25f);
        Assert.False(second.activeSelf);
        Assert.True(far.HitReasonIsPlayer && ball.position.z < 4); // Bomb_2 went off before the ball came near it
        Assert.False(near.HitReasonIsPlayer);
    }

    [Fact]
    public void BounceWallBouncesUpToBounceTimePerBall()
    {
        Rigidbody ball = Play(2);
        float[] speeds = new float[6];
        for (int i = 0; i < 6; i++)
        {
            ball.position = new Vector3(-4, 0.5f, 0);
            ball.velocity = new Vector3(-10, 0, 0);
            TestWorld.Frames(20);
            speeds[i] = ball.velocity.x;
        }
        Assert.Equal(new[] { 15f, 15, 15, 15, 15, 10 }, speeds); // Bounce 1.5 five times, then a plain reflection
        TestWorld.Seconds(1.5f);
        Program.Drag(new Vector2(540, 700), new Vector2(540, 400)); // a shot off the board ends; the next ball comes
        TestWorld.Frames(2);
        Assert.Equal(3, ControlPlayer.Instance.Life);
        ball.position = new Vector3(-4, 0.5f, 0);
        ball.velocity = new Vector3(-10, 0, 0);
        TestWorld.Frames(20);
        Assert.InRange(ball.velocity.x, 14f, 15f); // bounced anew (SpeedCont's drag now slows the ball a little)
    }

    [Fact]
    public void AcceleratorPushesWhileInsideAndPlaysItsClip()
    {
        Rigidbody ball = Play(4);
        Animation effect = Find(4, "Accelerator/Effect").GetComponent<Animation>();
        ball.velocity = new Vector3(0, 0, 4);
        TestWorld.WaitFor(() => ball.position.z > -3.4f); // through the trigger, z from -6.5 to -3.5
        Assert.True(effect.IsPlaying("effect_jiasu"));
        float speed = ball.velocity.z;
        Assert.InRange(speed, 10f, 16f);
        TestWorld.Frames(2);
        Assert.Equal(speed, ball.velocity.z); // no push once out
    }

    [Fact]
    public void TransGateSendsTheBallOutOfItsPairInThePairsDirection()
    {
        Rigidbody ball = Play(5);
        ball.velocity = new Vector3(-5, 0, 5);
        TestWorld.WaitFor(() => ball.position.x > 0);
        Assert.Equal(4f, ball.position.x);
        Assert.InRange(ball.position.z, 2f, 2.3f);
        Assert.True((ball.velocity - new Vector3(0, 0, Mathf.Sqrt(50))).magnitude < 1e-4f, ball.velocity.ToString());
        TestWorld.Seconds(0.3f); // the pair lets it out, not back
        Assert.Equal(4f, ball.position.x);
        Assert.True(ball.velocity.z > 7);
    }

    [Fact]
    public void NormalWallFlashesItsCollisionMaterialForATenthOfASecond()
    {
        Rigidbody ball = Play(1);
        Transform wall = Find(1, "NormalWall");
        MeshRenderer model = wall.Find("Model").GetComponent<MeshRenderer>();
        Material normal = model.sharedMaterial, flash = wall.GetComponent<CollisionColor>().Collision;
        ball.velocity = new Vector3(-3, 0, 15); // past the targets' line
        TestWorld.WaitFor(() => model.sharedMaterial == flash);
        Assert.True(ball.velocity.z < 0);
        TestWorld.Frames(4);
        Assert.Same(flash, model.sharedMaterial);
        TestWorld.Frames(4);
        Assert.Same(normal, model.sharedMaterial);
    }

    [Fact]
    public void HittingTheMoverStopsItsTween()
    {
        Rigidbody ball = Play(6);
        Transform mover = Find(6, "Mover");
        ball.position = new Vector3(6, 0.5f, 4); // on the mover's track
        ball.velocity = new Vector3(-10, 0, 0);
        TestWorld.WaitFor(() => ball.velocity.x > 0);
        Vector3 stopped = mover.position;
        Assert.NotEqual(-4f, stopped.x);
        TestWorld.Seconds(0.5f);
        Assert.Equal(stopped, mover.position);
    }
}
