/*
 * Drives game levels through the Play base class by passing command strings to Run, then checks
 * which objects are shown, where they sit, their angles, on-screen text and how often a scene has
 * loaded. The tests cover the spawn vehicle, the checkpoint arrow, brick counts that reveal piles
 * and hand control back to the truck, the countdown with pause and replay, camera presets, and the
 * excavator controls with their limits.
 */
using System;
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
    [Fact]
    public void LevelStartsOnItsSpawnPointsInTheRightVehicle()
    {
        // Level 2 starts in the excavator with the truck idle and no piles shown, while level 3
        // starts in the truck with its engine running and all three piles shown.
        StartLevel(2);
        Assert.True(Shown("Levels/Level_2"));
        Assert.False(Shown("Levels/Level_1"));
        Assert.Equal("(40, 0, 10)", Find("Truck").transform.localPosition.ToString());
        Assert.Equal("(40, 0, 10)", Find("MainCamera").transform.localPosition.ToString());
        Assert.Equal("(40, 0, 60)", Find("Excavator").transform.localPosition.ToString());
        Assert.Equal(90, AngleY("Truck"));
        Assert.True(Shown("ExcavatorCanvas"));
        Assert.True(Shown("ExcavatorCamera"));
        Assert.True(Shown("JoystickCanvas"));
        Assert.False(Shown("CarCanvas"));
        Assert.False(Shown("Truck/Arrow"));
        Assert.False(Find("Truck").GetComponent<RCCCarControllerV2>().engineRunning);
        Assert.False(Shown("BrickPile1"));

        StartLevel(3);
        Assert.True(Shown("BrickPile1") && Shown("BrickPile2") && Shown("BrickPile3"));
        Assert.True(Shown("CarCanvas"));
        Assert.True(Find("Truck").GetComponent<RCCCarControllerV2>().engineRunning);
    }

    [Fact]
    public void ArrowGuidesToTheFirstCheckpointAndLevelTwoIsWonWithFourBricks()
    {
        StartLevel(1);
        Run("frames 1");
        Assert.Equal("Checkpoint1", Find("Arrow").GetComponent<LookAtTargetController>().Target.name);
        // From the truck's spawn point the first checkpoint lies at 45 degrees.
        Assert.Equal(45, AngleY("Arrow"), 3);
        // GetNextCheckpoint is called before the old checkpoint is destroyed, and one frame passes
        // before the arrow's angle is read.
        Run("call GameManager GetNextCheckpoint", "destroy Level_1/Checkpoints/Checkpoint1", "frames 1");
        Assert.True(Shown("Level_1/Checkpoints/Checkpoint2"));
        // The expected angle comes from an offset of 20 and 40 to Checkpoint2, and atan2(20, 40)
        // is about 26.57 degrees.
        Assert.Equal(Math.Atan2(20, 40) * 180 / Math.PI, AngleY("Arrow"), 3);

        StartLevel(2);
        // Three bricks leave the first pile hidden and the fourth reveals it; the completion scene
        // then loads between 110 and 130 frames later.
        Bricks(3);
        Assert.False(Shown("BrickPile1"));
        Bricks(1);
        Assert.True(Shown("BrickPile1"));
        Run("frames 110");
        Assert.Equal(0, Loads("LevelCompleted"));
        Run("frames 20");
        Assert.Equal(1, Loads("LevelCompleted"));
    }

    [Theory]
    [InlineData(4, 4, 4, 8)]
    [InlineData(5, 4, 6, 10)]
    [InlineData(6, 4, 10, 12)]
    [InlineData(7, 4, 10, 12)]
    [InlineData(8, 4, 10, 12)]
    [InlineData(9, 4, 10, 17)]
    [InlineData(10, 6, 15, 20)]
    public void EachLevelShowsItsPilesAndHandsBackToTheTruckAtItsBrickCounts(int level, int pile1, int pile2, int truck)
    {
        StartLevel(level);
        Run("call GameManager SwitchToExcavator");
        int loaded = 0;
        foreach ((string pile, int over) in new[] { ("BrickPile1", pile1), ("BrickPile2", pile2), ("BrickPile3", truck) })
        {
            // Bricks are added only while this threshold lies ahead. For level 4, four bricks
            // leave pile 1 hidden and a fifth shows it, so loaded becomes 5. Pile 2's threshold of
            // 4 is then already passed and needs no bricks. Three more bricks plus one reach the
            // truck's threshold at 9.
            if (loaded <= over)
            {
                Bricks(over - loaded);
                Assert.False(Shown(pile));
                Assert.True(Shown("ExcavatorCanvas"));
                Bricks(1);
                loaded = over + 1;
            }
            Assert.True(Shown(pile));
        }
        // After the last threshold the truck has control with its engine running, and 200 more
        // frames still do not complete the level.
        Assert.True(Shown("CarCanvas"));
        Assert.False(Shown("ExcavatorCanvas"));
        Assert.True(Find("Truck").GetComponent<RCCCarControllerV2>().engineRunning);
        Run("frames 200");
        Assert.Equal(0, Loads("LevelCompleted"));
    }

    [Fact]
    public void HudCountsDownPausesResumesAndLeaves()
    {
        StartLevel(1);
        // Sixty frames take one second off the clock, and 300 paused frames leave it unchanged.
        Assert.Equal("01:59", TextOf("TimeRemaining"));
        Assert.False(Find("MusicManager").GetComponent<AudioSource>().isPlaying);
        Run("frames 60");
        Assert.Equal("01:58", TextOf("TimeRemaining"));

        Run("call GameManager PauseClicked", "frames 300");
        Assert.True(Shown("PauseContainer"));
        Assert.Equal("01:58", TextOf("TimeRemaining"));
        Run("call GameManager ResumeClicked", "frames 60");
        Assert.Equal("01:57", TextOf("TimeRemaining"));

        // Replay loads Game a second time and restarts the clock, so it reads 01:58 again sixty
        // frames later.
        Run("call GameManager PauseClicked", "call GameManager ReplayClicked", "frames 60");
        Assert.Equal(2, Loads("Game"));
        Assert.Equal("01:58", TextOf("TimeRemaining"));

        Run("call GameManager PauseClicked", "call GameManager MainMenuClicked");
        Assert.Equal(2, Loads("MainMenu"));
        // Leaving from the pause screen sets the time scale back to 1 and starts the menu music,
        // which was silent during the level.
        Assert.Equal(1, Time.timeScale);
        Assert.True(Find("MusicManager").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void CamerasToggleTheirPresets()
    {
        StartLevel(1);
        RCCCarCamera chase = Find("MainCamera").GetComponent<RCCCarCamera>();
        Run("call GameManager TruckCameraClicked");
        // Each click swaps the chase camera between two distance and height presets, while the
        // excavator camera cycles through three positions.
        Assert.Equal((23.49f, 6.3f), (chase.distance, chase.height));
        Run("call GameManager TruckCameraClicked");
        Assert.Equal((12.8f, 7.53f), (chase.distance, chase.height));

        Run("call GameManager ExcavatorCameraClicked");
        Assert.Equal("(1.43, 3.7, -10.26)", Find("ExcavatorCamera").transform.localPosition.ToString());
        Run("call GameManager ExcavatorCameraClicked");
        Assert.Equal("(-4.94, 10.76, 23.6)", Find("ExcavatorCamera").transform.localPosition.ToString());
        Run("call GameManager ExcavatorCameraClicked");
        Assert.Equal("(-11.84, 7.98, 0)", Find("ExcavatorCamera").transform.localPosition.ToString());
        Assert.Equal(90, AngleY("ExcavatorCamera"), 3);
    }

    [Fact]
    public void CountdownRunningOutFailsTheLevelTwoSecondsLater()
    {
        StartLevel(1);
        // No failure scene has loaded after 7310 frames, and exactly one has loaded 20 frames
        // later.
        Run("frames 7190");
        Assert.Equal(0, Loads("LevelFailed"));
        Run("frames 120");
        Assert.Equal(0, Loads("LevelFailed"));
        Run("frames 20");
        Assert.Equal(1, Loads("LevelFailed"));
        Run("load 0");
        Assert.Equal(2, Loads("MainMenu"));
    }

    [Fact]
    public void ExcavatorDrivesAndTurnsOnlyTheSelectedPart()
    {
        StartLevel(2);
        Run("frames 1");
        Assert.True(Shown("CabDot"));
        Assert.False(Shown("TopArmDot"));
        Run("set ExcavatorCanvas yValue 1", "frames 9");
        // The expected x is 40 + 10 × 0.124 = 41.24. A turn of 0.06 degrees below zero reads as
        // 359.94 because the angle wraps.
        Assert.Equal(40 + 10 * 0.124f, Find("Excavator").transform.localPosition.x, 3);
        Run("set ExcavatorCanvas xValue 1", "frames 2", "call ExcavatorCanvas joyStickReset");
        Assert.Equal(360 - 0.06f, AngleY("Excavator"), 3);

        Run("press TopArmButton");
        Assert.True(Shown("TopArmDot"));
        Assert.False(Shown("CabDot"));
        AudioSource engine = Find("Excavator").GetComponent<AudioSource>();
        // Holding an arrow enables the excavator's engine sound and releasing it disables it, and
        // turning the top arm leaves the cab's z angle unchanged.
        Run("call ExcavatorCanvas OnPointerDownTopArrow");
        Assert.True(engine.enabled);
        Run("frames 9", "call ExcavatorCanvas OnPointerUpTopArrow", "frames 10");
        Assert.False(engine.enabled);
        Assert.Equal(358, AngleY("TopArm"), 3);
        Assert.Equal(0, Find("ExcavatorTop").transform.localEulerAngles.z);

        // After 400 frames the hand rests at its limit of 299, and the opposite arrow lifts it off
        // that limit.
        Run("press HandButton", "call ExcavatorCanvas OnPointerDownBottomArrow", "frames 400", "call ExcavatorCanvas OnPointerUpBottomArrow");
        Assert.Equal(299, AngleY("Hand"), 3);
        Run("call ExcavatorCanvas OnPointerDownTopArrow", "frames 5");
        Assert.Equal(300.2f, AngleY("Hand"), 3);
    }

    [Theory]
    [InlineData("TopArmButton", "OnPointerDownTopArrow", "TopArm", 350.79f, 351)]
    [InlineData("TopArmButton", "OnPointerDownBottomArrow", "TopArm", 12, 12.21f)]
    [InlineData("BottomArmButton", "OnPointerDownTopArrow", "BottomArm", 289.79f, 290)]
    [InlineData("BottomArmButton", "OnPointerDownBottomArrow", "BottomArm", 322.79f, 323.01f)]
    public void ArmsStopAtTheirLimits(string part, string arrow, string arm, float low, float high)
    {
        StartLevel(2);
        Run("press " + part, "call ExcavatorCanvas " + arrow, "frames 200");
        // Each band expects the arm to have stopped near its limit, within about 0.2 degrees,
        // after 200 frames rather than keep turning.
        Assert.InRange(AngleY(arm), low, high);
    }
}
