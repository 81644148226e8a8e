/*
 * Drives the scene through Harness commands and checks single behaviours: level restart, tapping a
 * cube, balls on input axes, spinning and climbing camera objects, mouse look and a pushed
 * rigidbody. Expected numbers follow from wait lengths and input sizes.
 */
using UnityEngine;
using Xunit;

public class BehaviourTests : Harness
{
    [Fact]
    public void RestartReloadsTheSceneOnTheSavedLevel()
    {
        // Saved rnd_level 1 starts on the layout shown as Level 2.
        Relaunch("rnd_level=1");
        Do("wait 1", "click btn_play");
        Swipe(0, 200);
        Assert.Equal("1", TextOf("txt_turn"));
        var camera = Find("camera");
        Do("click btn_restart_level", "wait 1");
        Assert.NotSame(camera, Find("camera"));
        Assert.NotNull(Find("panel_menu"));
        Assert.Null(Find("panel_gameplay"));
        Assert.Equal("Level 2", TextOf("txt_level"));
        Do("click btn_play");
        // The reload clears the turn count, and the same swipe again stops cube_b at z 3, as on
        // the first pass.
        Assert.Equal("0", TextOf("txt_turn"));
        Swipe(0, 200);
        Assert.Equal(3f, At("cube_b").z);
    }

    [Fact]
    public void TappingTheCubePlaysItsEffect()
    {
        Do("click cube_tap");
        Assert.Contains("AudioSource on cube_tap plays", Output);
        Assert.NotNull(Find("particle"));
        Assert.False(Find("cube_tap").GetComponent<MeshRenderer>().enabled);
        Assert.False(Find("cube_tap").GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void ASecondTapOnTheCubeDoesNothing()
    {
        // Output must hold exactly one play line after two taps.
        Do("click cube_tap", "click cube_tap");
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(Output, "AudioSource on cube_tap plays"));
    }

    [Fact]
    public void BallsFollowTheirAxesAndCancelReloads()
    {
        Vector3 ball = At("ball"), ball1 = At("ball1");
        // In one second ball moves about +1 in x and y, and ball1 about -1 in x and +2 in y;
        // Cancel then swaps in a new ball near its starting x.
        Do("axis Horizontal 1", "axis Hor -1", "axis Ver 1", "wait 1");
        Assert.InRange(At("ball").x - ball.x, 0.9f, 1.1f);
        Assert.InRange(At("ball").y - ball.y, 0.9f, 1.1f);
        Assert.InRange(At("ball1").x - ball1.x, -1.1f, -0.9f);
        Assert.InRange(At("ball1").y - ball1.y, 1.8f, 2.1f);

        var old = Find("ball");
        Do("press Cancel", "release Cancel");
        Assert.NotSame(old, Find("ball"));
        Assert.InRange(At("ball").x, ball.x, ball.x + 0.1f);
    }

    [Fact]
    public void CamTurnSpinsUnlessTheMouseIsHeldAndTheClimberRisesAlongItsUp()
    {
        Do("wait 0.2");
        // After 0.2 s cam_turn's yaw is 2.5 degrees, and holding the mouse for another 0.2 s
        // leaves it there.
        Assert.Equal(2.5f, Find("cam_turn").transform.eulerAngles.y, 2);
        Do("mouse down 10 10", "wait 0.2");
        Assert.Equal(2.5f, Find("cam_turn").transform.eulerAngles.y, 2);

        Vector3 climb = At("cam_climb");
        Do("wait 0.2");
        Assert.Equal(climb.x - 0.1f, At("cam_climb").x, 3);
        Assert.Equal(climb.y, At("cam_climb").y, 3);
    }

    [Fact]
    public void MouseLookAddsKeyboardAndJoystickAxes()
    {
        Do("axis Vertical 0.1", "joystick Vertical 0.1", "axis Horizontal 0.1");
        Vector3 before = Find("mouse_look").transform.localEulerAngles;
        Do("wait 0.02");
        Vector3 after = Find("mouse_look").transform.localEulerAngles;
        // Vertical at 0.1 from keyboard and joystick adds 1.8 degrees to x in 0.02 s, twice the
        // 0.9 that Horizontal 0.1 adds to z, so both vertical sources sum.
        Assert.Equal(before.x + 1.8f, after.x, 2);
        Assert.Equal(before.z + 0.9f, after.z, 2);
        Assert.Equal(0f, after.y);
    }

    [Fact]
    public void TurnPushesByAxisSpaceAndLongSwipes()
    {
        var body = Find("pusher").GetComponent<Rigidbody>();
        Do("wait 1", "axis Horizontal 1", "wait 0.02", "axis Horizontal 0");
        Assert.True(body.velocity.x > 0);
        Do("press Space", "release Space");
        Assert.True(body.velocity.y > 0);
        float x = body.velocity.x;
        Do("touch began 100 500", "touch ended 600 500", "wait 0.02");
        Assert.Contains("Right Swipe", Output);
        // The 500 px right swipe (100 to 600) raises x velocity by 5 * 384 times one fixed time
        // step over the earlier value.
        Assert.Equal(x + 5 * 384 * Time.fixedDeltaTime, body.velocity.x, 2);
        Do("touch began 500 100", "touch ended 500 600");
        Assert.Contains("Up Swipe", Output);
    }

    [Fact]
    public void ASwipeShorterThanAFifthOfTheScreenDoesNotTurn()
    {
        var body = Find("pusher").GetComponent<Rigidbody>();
        // A 280 px drag (100 to 380) prints no swipe and leaves the body still.
        Do("wait 1", "touch began 100 500", "touch ended 380 500", "wait 0.1");
        Assert.DoesNotContain("Swipe", Output);
        Assert.Equal(0f, body.velocity.x);
    }
}
