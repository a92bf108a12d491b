/*
 * Drives the game through the static Engine from the title screen: each test taps, holds or waits,
 * moves the rider directly, then checks what was drawn, what the log recorded and the scene
 * objects' state. The xUnit constructor resets the engine and loads the title before each test, so
 * no state carries over between tests. Small helpers find scene objects by name, press drawn
 * buttons by style, start or quit a ride, and read the game-over number rows. Ride and QuitRun
 * need a level loaded first; Row only works once the game-over screen is drawn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: every test is in this one class and starts afresh from the title.
public class GameTests
{
    public GameTests()
    {
        // Reset comes before LoadLevel so the new title starts from clean state; the single wait
        // lets the title draw, because Press looks its buttons up in Engine.drawn.
        Engine.Reset();
        Engine.LoadLevel(0);
        Engine.Wait(1);
    }

    /// <summary>
    /// These look objects up by name on each call, so they still work after a level reload replaces
    /// them.
    /// </summary>
    static GameObject Role { get { return GameObject.Find("Role"); } }
    static SkaterControl Control { get { return Role.GetComponent<SkaterControl>(); } }
    static RidderGlobalVar Global { get { return GameObject.Find("GlobalOb").GetComponent<RidderGlobalVar>(); } }

    /// <summary>
    /// Matches any drawn kind, so labels and images count as well as buttons.
    /// </summary>
    static bool Shows(string style)
    {
        return Engine.drawn.Exists(d => d.style == style);
    }

    static void Press(string style)
    {
        // Takes the first drawn Button of that style and taps its centre; a button drawn at (100,
        // 40, 60, 20) is tapped at (130, 50).
        Rect rect = Engine.drawn.Find(d => d.style == style && d.kind == "Button").rect;
        Engine.Tap(rect.x + rect.width / 2, rect.y + rect.height / 2);
    }

    static void Ride()
    {
        // The wait lets the ride level come up, and clearing the log leaves only what the ride
        // itself records for the test to check.
        Press("BStart");
        Engine.Wait(1);
        Engine.log.Clear();
    }

    static void Fire(int frames)
    {
        // A touch held on the left side of the screen is the boost input.
        Engine.Hold(100, 400, frames);
    }

    static void Jump()
    {
        // A tap on the right side of the screen is the jump input.
        Engine.Tap(700, 400);
    }

    static void MoveRole(float x, float y, float speed)
    {
        Role.transform.position = new Vector3(x, y, 0);
        // Replaces any current velocity with a purely horizontal one, so a test can start from a
        // known speed.
        Role.rigidbody.velocity = new Vector3(speed, 0, 0);
    }

    static void QuitRun()
    {
        // Back pauses the ride; quitting from the pause menu leads to the game-over screen, and
        // the wait lets it draw.
        Engine.Back();
        Press("PauseQuit");
        Engine.Wait(1);
    }

    // The digits of a Num2 row on game over, read left to right.
    static string Row(float y, bool right)
    {
        // The number styles end in one digit after the "Num2" prefix. Items at x 565 or more form
        // the right column and the rest the left; the items are sorted by x, so "9", "0", "0"
        // drawn left to right read as "900".
        return string.Concat(Engine.drawn.Where(d => d.style.StartsWith("Num2") && d.rect.y == y && d.rect.x >= 565 == right)
            .OrderBy(d => d.rect.x).Select(d => d.style.Substring(4)));
    }

    [Fact]
    public void TitleScalesTheLayoutAndItsButtonsCallTheActivity()
    {
        // Resets again because the resolution must be set before the title loads, and the
        // constructor already loaded it at the default size.
        Engine.Reset();
        Screen.SetResolution(1280, 720, true);
        Engine.LoadLevel(0);
        Engine.Wait(1);
        Assert.Equal(112, Global.getAdHeight());
        // 1280 / 854 is the width scale; 1.5 is 720 / 480 for the height.
        Assert.Equal(1280 / 854f, Global.GetWbili());
        Assert.Equal(1.5f, Global.GetHbili());
        Assert.Contains("StartGameAd(8)", Engine.log);

        Press("BScore");
        Press("BMore");
        Engine.Back();
        // Skip(2) passes over the two entries the title wrote on load, StartGameAd(8) among them.
        Assert.Equal(new[] { "sound press", "scoreActivty()", "gaShowMoreGame()", "adsplashActivty()" }, Engine.log.Skip(2));
        Engine.Wait(20);
        Press("BStart");
        // The six skipped entries are the two load entries plus the four from the presses and Back
        // above.
        Assert.Equal(new[] { "sound press", "SetAd(false)", "level 1" }, Engine.log.Skip(6));
    }

    [Fact]
    public void MusicAndSoundOffSilenceTheRideAndOutliveGlobalOb()
    {
        Press("BMusicOn");
        Engine.Wait(1);
        Press("BSoundOn");
        Engine.Wait(1);
        Assert.True(Shows("BMusicOff") && Shows("BSoundOff"));
        // With both toggled off, a ride with a boost, a jump and two coins must record no line
        // starting with "sound".
        Ride();
        Fire(100);
        Jump();
        Engine.Wait(60);
        Assert.Equal(2, Global.GetGoldCoin());
        Assert.DoesNotContain(Engine.log, line => line.StartsWith("sound"));

        QuitRun();
        Press("menu");
        Engine.Wait(1);
        // The settings survive quitting and returning to the title, which replaces GlobalOb.
        Assert.True(Shows("BMusicOff") && Shows("BSoundOff"));
        Press("BMusicOff");
        Engine.Wait(1);
        Assert.True(Shows("BMusicOn"));
    }

    [Fact]
    public void RideRunsOnTheGroundWithTheCameraAndHud()
    {
        Press("BStart");
        Engine.Wait(51);
        Assert.Equal(new[] { "level 1", "PlayGameAd(true, false)", "sound bg", "sound land" }, Engine.log.Skip(4));
        GameObject camera = GameObject.Find("Main Camera");
        Assert.Equal(SkaterControl.RoleState.RUN, Control.getState());
        Assert.Equal(50, Role.transform.position.y);
        Assert.True(Role.transform.position.x > 105);
        // 854 / 4 is integer division, so the camera leads the rider by 213.
        Assert.Equal(Role.transform.position.x + 854 / 4, camera.transform.position.x);
        Assert.Equal(Role.transform.position.y + 25.29421f, camera.transform.position.y);
        // With the rider at 1000 the camera sits at 1213, giving a distance of 900.
        Assert.Equal((int)(camera.transform.position.x - 313), Global.GetDistance());
        Assert.True(Shows("Pause") && Shows("NormalFace") && Shows("SmallCoin"));
        // Counts every drawn item whose style starts with "Num".
        Assert.Equal(13, Engine.drawn.Count(d => d.style.StartsWith("Num")));
    }

    [Fact]
    public void BoostLoopsTheForceClipWithDustThenIdles()
    {
        Ride();
        Fire(26);
        Assert.Contains("sound press", Engine.log);
        Assert.Contains("Role: RideForce", Engine.Playing());
        Assert.Contains("Dust: Dust", Engine.Playing());
        // Twenty-six frames of boost push the speed past 100.
        Assert.True(Role.rigidbody.velocity.x > 100);
        Engine.Wait(150);
        Assert.Contains("Role: RideIdle", Engine.Playing());
    }

    [Fact]
    public void BoostPushesOnlyInsideItsWindowAndUnder500()
    {
        Ride();
        Fire(20);
        Assert.True(Role.rigidbody.velocity.x > 80);

        // By this point the boost window has closed, so a rider moving at 100 must not speed up.
        Engine.Wait(110);
        MoveRole(2000, 50, 100);
        Engine.Wait(10);
        Assert.True(Role.rigidbody.velocity.x - 100 < 3);

        // Inside a new window a speed of 600 is already past the 500 limit, so firing adds
        // nothing.
        MoveRole(2000, 50, 600);
        Fire(10);
        Assert.True(Role.rigidbody.velocity.x - 600 < 3);
    }

    [Fact]
    public void JumpRisesIntoTheAirAndLandsWithTheLandSound()
    {
        Ride();
        Jump();
        Assert.Equal(new[] { "sound jump" }, Engine.log);
        Assert.True(Role.rigidbody.velocity.y > 300);
        Engine.Wait(10);
        Assert.Equal(SkaterControl.RoleState.JUMP, Control.getState());
        Engine.Wait(60);
        Assert.Equal(SkaterControl.RoleState.RUN, Control.getState());
        Assert.Equal(new[] { "sound jump", "sound land" }, Engine.log);
    }

    [Fact]
    public void HeldJumpTouchJumpsOnce()
    {
        Ride();
        // Holding for 100 frames and then tapping again must give exactly two jumps: one for the
        // whole hold and one for the new tap.
        Engine.Hold(700, 400, 100);
        Engine.Wait(1);
        Jump();
        Assert.Equal(2, Engine.log.Count(line => line == "sound jump"));
    }

    [Fact]
    public void AirRulesCorrectTiltBrakeAndPullDown()
    {
        Ride();
        // Placing the rider at height 300 with a 30-degree tilt puts it in the air; two waits must
        // lower the tilt, cut the horizontal speed and build a downward velocity.
        MoveRole(300, 300, 400);
        Role.transform.eulerAngles = new Vector3(0, 0, 30);
        Engine.Wait(2);
        Assert.Equal(SkaterControl.RoleState.JUMP, Control.getState());
        Assert.True(Role.transform.eulerAngles.z < 30);
        Assert.True(Role.rigidbody.velocity.x < 400);
        Assert.True(Role.rigidbody.velocity.y < -36);
    }

    [Fact]
    public void FaceFollowsTiltAndJump()
    {
        Ride();
        Role.transform.eulerAngles = new Vector3(0, 0, 30);
        Engine.Wait(1);
        Assert.True(Shows("AngryFace"));
        Role.transform.eulerAngles = new Vector3(0, 0, 0);
        Jump();
        Engine.Wait(10);
        Assert.True(Shows("HappyFace"));
    }

    [Fact]
    public void PassingACoinCountsItAndPlaysItsEffect()
    {
        Ride();
        // At x 560 the rider passes the first coin, which is counted and whose EatCoin clip plays;
        // the clip's end event later appears in the log as "emit GoldCoin1".
        MoveRole(560, 50, 0);
        Engine.Wait(1);
        Assert.Equal(1, Global.GetGoldCoin());
        Assert.Contains("sound eat", Engine.log);
        Assert.Contains("GoldCoin1: EatCoin", Engine.Playing());
        Engine.Wait(20);
        Assert.Contains("emit GoldCoin1", Engine.log);
        Assert.True(Shows("Num1"));
    }

    [Fact]
    public void RockCrashEndsTheRunOnceTheRiderFallsOutOfView()
    {
        Ride();
        // At 4900 the rider meets the rock and dies. The camera height then stays fixed while the
        // tilt keeps changing, and the level-3 load waits until the rider has fallen out of view.
        MoveRole(4900, 50, 300);
        Engine.Wait(10);
        Assert.Contains("sound dead", Engine.log);
        Assert.Equal(SkaterControl.RoleState.DEAD, Control.getState());
        Assert.False(Role.collider.enabled);
        Assert.True(Shows("SadFace"));
        float cameraY = GameObject.Find("Main Camera").transform.position.y, tilt = Role.transform.eulerAngles.z;
        Engine.Wait(5);
        Assert.Equal(cameraY, GameObject.Find("Main Camera").transform.position.y);
        Assert.NotEqual(tilt, Role.transform.eulerAngles.z);
        Assert.DoesNotContain("level 3", Engine.log);
        Engine.Wait(60);
        Assert.Equal(new[] { "SetAd(false)", "level 3", "GoGameAd(0)" }, Engine.log.Skip(Engine.log.Count - 3));
    }

    [Fact]
    public void TiltPast88EitherWayEndsTheRun()
    {
        Ride();
        // Euler z is reported in 0 to 360, so 273 is -87 and 271 is -89; 87 and -87 are still
        // allowed, while -89 passes 88 and ends the run.
        Role.transform.eulerAngles = new Vector3(0, 0, 87);
        Engine.Wait(1);
        Role.transform.eulerAngles = new Vector3(0, 0, 273);
        Engine.Wait(1);
        Assert.DoesNotContain("level 3", Engine.log);
        Role.transform.eulerAngles = new Vector3(0, 0, 271);
        Engine.Wait(1);
        Assert.Equal(new[] { "SetAd(false)", "level 3" }, Engine.log);
    }

    [Fact]
    public void SegmentsLeapfrogSoTheGroundNeverEnds()
    {
        Ride();
        GameObject first = GameObject.Find("Coder1");
        // Moving to 31600 sends the first segment at 0 ahead to 39000; at 31000 it has not moved
        // yet, and the rider is still running afterwards.
        MoveRole(20600, 50, 0);
        Engine.Wait(1);
        MoveRole(31000, 50, 0);
        Engine.Wait(1);
        Assert.Equal(0, first.transform.position.x);
        MoveRole(31600, 50, 0);
        Engine.Wait(1);
        Assert.Equal(39000, first.transform.position.x);
        Assert.Equal(SkaterControl.RoleState.RUN, Control.getState());
    }

    [Fact]
    public void BannerAdShowsAfter15sHidesAfter10sAndTheCoinCountMoves()
    {
        Ride();
        // The waits bracket the moment the banner is shown, and later the moment it is hidden.
        // While it is shown the coin counter sits at y 75 instead of 20.
        Engine.Wait(740);
        Assert.DoesNotContain("SetAd(true)", Engine.log);
        Engine.Wait(20);
        Assert.Contains("SetAd(true)", Engine.log);
        Assert.Equal(75, Engine.drawn.Find(d => d.style == "SmallCoin").rect.y);
        Engine.Wait(480);
        Assert.DoesNotContain("SetAd(false)", Engine.log);
        Engine.Wait(20);
        Assert.Contains("SetAd(false)", Engine.log);
        Assert.Equal(20, Engine.drawn.Find(d => d.style == "SmallCoin").rect.y);
    }

    [Fact]
    public void WithoutMultitouchFireAndJumpAreButtons()
    {
        Ride();
        // With multitouch off, fire and jump are drawn buttons instead of screen halves.
        Input.multiTouchEnabled = false;
        Engine.Wait(1);
        Press("jump");
        Assert.Contains("sound jump", Engine.log);
        Press("fire");
        Assert.Contains("Role: RideForce", Engine.Playing());
    }

    [Fact]
    public void PauseFreezesTheRiderAndItsMenuResumesReplaysOrQuits()
    {
        Ride();
        Engine.Back();
        // While paused the rider's x must stay the same. Resuming must hide the ad, restart the
        // game ad and clear isKinematic.
        Assert.Equal(new[] { "PlayPauseAd(270)" }, Engine.log);
        float x = Role.transform.position.x;
        Engine.Wait(10);
        Assert.Equal(x, Role.transform.position.x);
        Press("PauseResume");
        Assert.Contains("SetAd(false)", Engine.log);
        Assert.Contains("PlayGameAd(true, false)", Engine.log);
        Assert.False(Role.rigidbody.isKinematic);

        Press("Pause");
        Press("PauseReplay");
        Assert.Equal("level 2", Engine.log.Last());
        Engine.Wait(1);
        Press("Pause");
        Press("PauseQuit");
        Assert.Equal("level 3", Engine.log.Last());
    }

    [Fact]
    public void GameOverDrawsTheResultsSubmitsAndPlaysAgain()
    {
        Ride();
        MoveRole(1000, 50, 0);
        Engine.Wait(1);
        QuitRun();
        Assert.Contains("GoGameAd(0)", Engine.log);
        // Expected game-over rows: distance 900 on the right of row 150 and one coin on the left;
        // the score 901 is the 900 plus that one coin, and it becomes the best score on the right
        // of row 240.
        Assert.Equal("900", Row(150, true));
        Assert.Equal("1", Row(150, false));
        Assert.Equal("901", Row(240, false));
        Assert.Equal("901", Row(240, true));
        Press("submit");
        Assert.Equal("submitscore(901, 1)", Engine.log.Last());
        Press("again");
        Assert.Equal("level 2", Engine.log.Last());
    }

    [Fact]
    public void MenuStaysWhileARatingDialogShowsElseStartsAFreshTitle()
    {
        Ride();
        QuitRun();
        GameObject global = GameObject.Find("GlobalOb");
        // While the activity reports a rating dialog, the menu button must leave the game-over
        // screen as it is.
        UnityPlayer.currentActivity.SetRateDlg(true);
        Press("menu");
        Engine.Wait(1);
        Assert.True(Shows("menu"));
        Assert.DoesNotContain("level 0", Engine.log);

        UnityPlayer.currentActivity.SetRateDlg(false);
        Press("menu");
        Engine.Wait(1);
        Assert.Equal("level 0", Engine.log.Last(line => line.StartsWith("level")));
        Assert.True(Shows("BStart"));
        Assert.NotSame(global, GameObject.Find("GlobalOb"));
    }

    [Fact]
    public void BestScoreIsRaisedOnlyByABetterRun()
    {
        Ride();
        MoveRole(1000, 50, 0);
        Engine.Wait(1);
        QuitRun();
        Press("again");
        Engine.Wait(1);
        QuitRun();
        // The second run scores 0, so the best stays 901. The third run reaches 2000 + 213 - 313 =
        // 1900 and raises the best.
        Assert.Equal("0", Row(240, false));
        Assert.Equal("901", Row(240, true));
        Press("again");
        Engine.Wait(1);
        MoveRole(2000, 50, 0);
        Engine.Wait(1);
        QuitRun();
        Assert.Equal("1900", Row(240, true));
    }

    [Fact]
    public void CharacterPlaysItsNextClipAndTheWheelGetsItsTorque()
    {
        Assert.Contains("Character: Idle", Engine.Playing());
        Engine.Wait(60);
        // Within 60 waits the Character's next clip, Wave, must be playing.
        Assert.Contains("Character: Wave", Engine.Playing());
        Ride();
        Assert.Equal(10000, GameObject.Find("Wheel").GetComponent<WheelCollider>().motorTorque);
    }
}
