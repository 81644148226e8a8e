/*
 * Plays the cube maze through the menu, swipes, win screen and saved level, checking cube
 * positions, the turn counter, star count and which panels exist. Level 1 (index 0) is won by a
 * single right swipe, which later tests reuse to reach the win screen.
 */
using System.Linq;
using Xunit;

public class GameTests : Harness
{
    [Fact]
    public void MenuShowsTheLevelAndSpinsUntilPlayOpensTheTutorial()
    {
        Do("wait 3");
        Assert.Equal("Level 1", TextOf("txt_level"));
        Assert.Equal("Level 1/20", TextOf("txt_all_level"));
        Assert.NotNull(Find("level_1(Clone)"));
        float yaw = Find("go_orbit_camera").transform.eulerAngles.y;
        // On the menu a swipe orbits the camera but moves no cube and counts no turn.
        Swipe(200, 0);
        Assert.NotEqual(yaw, Find("go_orbit_camera").transform.eulerAngles.y);
        Assert.Equal(1f, At("cube_a").x);
        Assert.Equal(0, CubeSync.Instance.turn);

        Do("click btn_play");
        Assert.Null(Find("panel_menu"));
        Assert.NotNull(Find("panel_gameplay"));
        Assert.NotNull(Find("panel_tutorial"));
        Swipe(0, 200);
        Assert.Null(Find("panel_tutorial"));
    }

    [Fact]
    public void SwipesSlideCubesAlongTheMainAxisAndCountTurns()
    {
        Do("wait 1", "click btn_play");
        Swipe(0, 150);
        Assert.Equal((1f, 3f), (At("cube_a").x, At("cube_a").z));
        // cube_a already reads z 3 while its mesh is still between 2 and 2.9, so the mesh trails
        // the move.
        Assert.InRange(At("mesh").z, 2f, 2.9f);
        Assert.Equal("1", TextOf("txt_turn"));
        Swipe(0, 150);
        // A repeat swipe where nothing can move counts no turn.
        Assert.Equal("1", TextOf("txt_turn"));
        // With dx 150 larger than dy 60 the swipe goes along x.
        Swipe(150, 60);
        Assert.Equal((3f, 3f), (At("cube_a").x, At("cube_a").z));
        // A 200 px leftward touch drag moves cube_a back to x 1 as the third turn.
        Do("touch began 500 900", "touch moved 300 900", "touch ended 300 900", "wait 0.3");
        Assert.Equal((1f, 3f), (At("cube_a").x, At("cube_a").z));
        Assert.Equal("3", TextOf("txt_turn"));
    }

    [Fact]
    public void EveryPlayerCubeOnAMarkerWinsOnceWithStarsOneByOne()
    {
        Do("wait 1", "click btn_play");
        Swipe(200, 0);
        Assert.Null(Find("panel_gameplay"));
        Assert.NotNull(Find("panel_win"));
        // Polls in 0.02 s steps for up to one second so the one-star state is caught before the
        // rest appear.
        for (int i = 0; i < 50 && Find("star_1") == null; i++)
        {
            Do("wait 0.02");
        }
        Assert.Equal(1, Stars());
        Assert.Null(Find("btn_ok"));
        Do("wait 1");
        Assert.Equal(3, Stars());
        Assert.Equal("Perfect", TextOf("txt_win"));
        Assert.NotNull(Find("btn_ok"));
        Assert.Null(Find("btn_restart"));
        float yaw = Find("go_orbit_camera").transform.eulerAngles.y;
        Do("wait 0.1");
        Assert.NotEqual(yaw, Find("go_orbit_camera").transform.eulerAngles.y);
        Assert.Equal(1, Output.Split('\n').Count(line => line == "win"));
    }

    [Fact]
    public void OkLoadsTheNextLevelWhichANewLaunchResumesAndRestartReplays()
    {
        Do("wait 1", "click btn_play");
        Swipe(200, 0);
        Do("wait 1.5", "click btn_ok");
        Assert.Null(Find("panel_win"));
        Do("wait 1");
        Assert.Equal("Level 2", TextOf("txt_level"));
        Assert.Equal("Level 2/20", TextOf("txt_all_level"));
        Assert.NotNull(Find("level_2(Clone)"));

        Relaunch();
        Do("wait 1", "click btn_play");
        Assert.Equal("Level 2", TextOf("txt_level"));
        // Three moves on level 2 leave a restart button on the win panel; restart resets turns and
        // puts cube_n back at x 2, z 3.
        Swipe(0, -200);
        Swipe(0, 200);
        Swipe(200, 0);
        Do("wait 1.5", "click btn_restart", "wait 1");
        Assert.Equal("0", TextOf("txt_turn"));
        Assert.Equal((2f, 3f), (At("cube_n").x, At("cube_n").z));

        Swipe(0, 200);
        Swipe(200, 0);
        Do("wait 1.5", "click btn_ok", "wait 1");
        // Winning level 2 in two moves and pressing ok shows Level 1 again.
        Assert.Equal("Level 1", TextOf("txt_level"));
    }

    [Fact]
    public void ACubeStopsBehindAnotherCube()
    {
        Relaunch("rnd_level=1");
        Do("wait 1", "click btn_play");
        Swipe(0, 200);
        Assert.Equal(3f, At("cube_b").z);
        Assert.Equal(2f, At("cube_a").z);
        Swipe(200, 0);
        Assert.Equal(3f, At("cube_n").x);
        Assert.Equal(2f, At("cube_b").x);
    }

    [Theory]
    [InlineData(0, 3, "Perfect")]
    [InlineData(1, 2, "Great")]
    [InlineData(2, 1, "Good")]
    public void StarsGoByTurnsAgainstTheBest(int earlierTurns, int stars, string text)
    {
        Do("wait 1", "click btn_play");
        // Level 1 is won in one move, so seeding earlier turns gives totals of 1, 2 and 3 turns
        // for 3, 2 and 1 stars.
        CubeSync.Instance.turn = earlierTurns;
        Swipe(200, 0);
        Do("wait 1.5");
        Assert.Equal(stars, Stars());
        Assert.Equal(text, TextOf("txt_win"));
        Assert.Equal(stars < 3, Find("btn_restart") != null);
    }
}
