/*
 * Tests that load the level-completed, promotion and touch-demo scenes through the example's
 * commands and check what they show, store in PlayerPrefs and write to output and log. Each test
 * starts from the engine the Play constructor set up, with the promotion proxy on a closed port.
 * Scene changes are counted with Loads, so an assertion's number also counts loads made before the
 * test's own commands. Only the cross-promotion test reaches a server, and it restarts the example
 * to do so.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : Play
{
    [Fact]
    public void LevelCompletedUnlocksAndNamesTheNextLevel()
    {
        PlayerPrefs.SetInt("levelSelected", 2);
        // The music is paused first so the later isPlaying check shows that the level-completed
        // scene restarts it.
        Run("call MusicManager pauseMusic", "load 3");
        Assert.Equal(0, PlayerPrefs.GetInt("level3Locked"));
        Assert.Equal("LEVEL 3", TextOf("RewardText"));
        Assert.True(Find("MusicManager").GetComponent<AudioSource>().isPlaying);
        Assert.Contains("showVideoAd", log.ToString());

        Run("call LevelCompletedManager moreAppsClicked", "call LevelCompletedManager replayClicked");
        Assert.Contains("showMoreApps", log.ToString());
        Assert.Equal(1, Loads("Game"));
        Run("load 3", "call LevelCompletedManager mainMenuClicked");
        // The expected 2 counts a MainMenu load made before mainMenuClicked as well as the one it
        // causes.
        Assert.Equal(2, Loads("MainMenu"));
        Run("load 3", "call LevelCompletedManager nextMissionClicked");
        // Next mission moves levelSelected from 2 to 3, and Game is loaded for the second time
        // after replay.
        Assert.Equal(3, PlayerPrefs.GetInt("levelSelected"));
        Assert.Equal(2, Loads("Game"));
        Assert.True(Shown("Levels/Level_3"));
    }

    [Fact]
    public void NextMissionAfterTheLastLevelStaysAtTen()
    {
        PlayerPrefs.SetInt("levelSelected", 10);
        // At level 10 next mission leaves levelSelected at 10, so the same level is loaded again.
        Run("load 3", "call LevelCompletedManager nextMissionClicked");
        Assert.Equal(10, PlayerPrefs.GetInt("levelSelected"));
        Assert.True(Shown("Levels/Level_10"));
    }

    [Fact]
    public void CrossPromotionShowsThePromotedGameAndOpensItsStorePage()
    {
        // Port 0 lets the system choose a free port, which is read back for the proxy.
        TcpListener server = PromoServer.Start(0);
        int port = ((IPEndPoint)server.LocalEndpoint).Port;
        try
        {
            ProxyTo(port);
            Environment.SetEnvironmentVariable("SSL_CERT_FILE", PromoServer.RootFile(port));
            // The example is started again because the constructor already started it with the
            // proxy on a closed port and no certificate file.
            Example.Start();
            Run("frames 3");
            Assert.True(Shown("CPImage"));
            Assert.Equal(256, Find("CPImage").GetComponent<Image>().sprite.texture.width);
            Assert.True(Find("CPIconContainer").transform.localScale.x < 1);

            Run("call MenuManager PlayPressed", "call MenuManager SelectLevelBackPressed");
            Assert.True(Shown("CPIconContainer"));
            Run("call CrossPromotion showCPInterstatial");
            Assert.True(Shown("CPInterstitial"));
            Run("press CPDownload");
            Assert.False(Shown("CPInterstitial"));
            Assert.Contains("market://details?id=com.example.promotedgame\n", output.ToString());
            Assert.Contains("https://www.promo-host.example/gData_android.php curdate=", output.ToString());
            Assert.Contains("https://www.promo-host.example/gData_Ads.php curdate=", output.ToString());
        }
        finally
        {
            // The certificate variable and the server are reset here, even when an assertion
            // fails, so the next tests again find no promotion server.
            Environment.SetEnvironmentVariable("SSL_CERT_FILE", null);
            server.Stop();
        }
    }

    [Fact]
    public void CrossPromotionWithoutItsServerShowsNothingAndTheMenusGoOn()
    {
        Run("frames 2", "call CrossPromotion showCPInterstatial");
        Assert.False(Shown("CPImage"));
        Assert.False(Shown("CPInterstitial"));
        // The failed request is reported in the log, while the menus below still respond.
        Assert.Contains("Error .. ", log.ToString());
        Run("call MenuManager PlayPressed");
        Assert.True(Shown("SelectLevel"));
    }

    [Fact]
    public void TouchDemosSelectCubesAndMarkFingersOnEmptySpace()
    {
        Run("load Examples", "tap Layer8/Cube");
        Assert.Equal(Color.red, ColorOf("Layer8/Cube"));
        Run("tap Layer9/Cube");
        Assert.Equal(Color.red, ColorOf("Layer9/Cube"));
        // Tapping Layer9 selects it and returns the Layer8 cube to its own colour, so one cube is
        // selected at a time.
        Assert.Equal(new Color(60F / 255F, 143F / 255F, 201F / 255F), ColorOf("Layer8/Cube"));

        Run("touch 1 3 4");
        // A touch on empty space places a marker at the touch's x and y, with z equal to 5.
        Assert.Equal("(3, 4, 5)", Find("FingerMarker(Clone)").transform.position.ToString());
        Run("move 1 7 2");
        Assert.Equal("(7, 2, 5)", Find("FingerMarker(Clone)").transform.position.ToString());
        Run("release 1");
        Assert.Null(Find("FingerMarker(Clone)"));

        Run("call ExampleMenu LoadExample MainMenu");
        Assert.Equal(2, Loads("MainMenu"));
    }

    [Fact]
    public void TogglesSwitchPickingOffAndOn()
    {
        Run("load Examples", "call TouchManager SetAutoSelect false", "tap Layer8/Cube");
        Assert.NotEqual(Color.red, ColorOf("Layer8/Cube"));
        // With Layer1 and Layer3 off, Layer8 and Layer10 cubes ignore taps while Layer9 can still
        // be picked.
        Run("call TouchManager SetAutoSelect true", "call TouchManager Layer1 false", "call TouchManager Layer3 false", "tap Layer8/Cube", "tap Layer10/Cube");
        Assert.NotEqual(Color.red, ColorOf("Layer8/Cube"));
        Assert.NotEqual(Color.red, ColorOf("Layer10/Cube"));
        Run("tap Layer9/Cube");
        Assert.Equal(Color.red, ColorOf("Layer9/Cube"));
        Run("call TouchManager Layer1 true", "tap Layer8/Cube");
        Assert.Equal(Color.red, ColorOf("Layer8/Cube"));
    }

    static Color ColorOf(string cube)
    {
        // The current colour of the cube's material, which turns red when the cube is selected.
        return Find(cube).GetComponent<Renderer>().material.color;
    }
}
