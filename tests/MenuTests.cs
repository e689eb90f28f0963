/*
 * Drives the main menu, the level select and the vehicle shop through the Play base class with
 * command strings. The tests check shown panels, texts, PlayerPrefs values, scene load counts and
 * the call names written to log. They cover navigation and the quit prompt, locked levels, arrow
 * bounds over ten levels and five vehicles, and buying a vehicle only when the cash covers its
 * price.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void MainMenuOpensLevelSelectOffersAdsAndAsksToQuit()
    {
        // Opening level select writes showInterstitialAd to the log. The three extra buttons write
        // their own calls, and App of the Day ends in the no-game popup.
        Run("call MenuManager PlayPressed");
        Assert.True(Shown("SelectLevel"));
        Assert.False(Shown("MainMenu"));
        Assert.False(Shown("CPIconContainer"));
        Assert.Contains("showInterstitialAd", log.ToString());

        Run("call MenuManager MoreGamesPressed", "call MenuManager RateUsPressed", "call MenuManager AppOfTheDayPressed");
        Assert.Contains("showMoreApps", log.ToString());
        Assert.Contains("showRateUs", log.ToString());
        Assert.True(Shown("PopUp"));
        Assert.Equal("No Game Available. Please try again later!", TextOf("PopUpMessage"));

        // Escape raises the quit prompt only from the main menu, not from level select.
        Run("key Escape");
        Assert.False(Shown("QuitPopUp"));
        Run("call MenuManager SelectLevelBackPressed", "key Escape");
        Assert.True(Shown("MainMenu"));
        Assert.True(Shown("QuitPopUp"));
    }

    [Fact]
    public void LevelSelectShowsEachLevelAndStartsOnlyAnUnlockedOne()
    {
        Run("call MenuManager PlayPressed", "press LevelNext");
        Assert.Equal("level2", Find("LevelImage").GetComponent<Image>().sprite.name);
        Assert.Equal("LEVEL: 2", TextOf("LevelNumber"));
        Assert.Equal("TIME: 150 seconds", TextOf("LevelTime"));
        Assert.Equal("LOCKED", TextOf("LockStatus"));

        // Starting locked level 2 shows the Sorry popup and loads nothing, while level 1 stores 1
        // as levelSelected and loads Game once.
        Run("call MenuManager SelectLevelNextButtonPressed");
        Assert.True(Shown("PopUp"));
        Assert.Equal("Sorry", TextOf("PopUpHeading"));
        Assert.Equal(0, Loads("Game"));

        Run("call PopUp SetActive false", "press LevelPrevious");
        Assert.Equal("LEVEL: 1", TextOf("LevelNumber"));
        Run("call MenuManager SelectLevelNextButtonPressed");
        Assert.Equal(1, PlayerPrefs.GetInt("levelSelected"));
        Assert.Equal(1, Loads("Game"));
    }

    [Fact]
    public void ArrowsStayWithinTheLevelsAndVehiclesAndLockedClearsOnceUnlocked()
    {
        // Setting level3Locked to 0 empties level 3's lock text. The previous arrow hides on the
        // first entry and the next arrow hides on the last entry, level 10 or Forklift5.
        PlayerPrefs.SetInt("level3Locked", 0);
        Run("call MenuManager PlayPressed");
        Assert.False(Shown("LevelPrevious"));
        Run("press LevelNext", "press LevelNext");
        Assert.Equal("", TextOf("LockStatus"));
        for (int i = 0; i < 7; i++)
            Run("press LevelNext");
        Assert.Equal("LEVEL: 10", TextOf("LevelNumber"));
        Assert.False(Shown("LevelNext"));
        Assert.True(Shown("LevelPrevious"));

        Run("call SelectVehicle SetActive true");
        Assert.False(Shown("VehiclePrevious"));
        for (int i = 0; i < 4; i++)
            Run("press VehicleNext");
        Assert.True(Shown("Forklift5"));
        Assert.Equal("PRICE: 4000", TextOf("VehiclePrice"));
        Assert.False(Shown("VehicleNext"));
        Assert.True(Shown("VehiclePrevious"));
    }

    [Fact]
    public void VehicleShopSellsAVehicleAndShowsItTurning()
    {
        Run("call SelectVehicle SetActive true", "press VehicleNext");
        Assert.False(Shown("Forklift1"));
        Assert.Equal("PRICE: 1000", TextOf("VehiclePrice"));
        float angle = AngleY("Forklift2");
        Run("frames 10");
        // The shown vehicle turns 5 degrees in ten frames. Buying Forklift2 for 1000 leaves 500
        // cash, clears vehicle2Locked, stores 1 as vehicleSelected and opens level select.
        Assert.Equal(angle + 5, AngleY("Forklift2"), 3);

        Run("call VehicleManager SelectVehicleNextButtonPressed");
        Assert.Equal(500, PlayerPrefs.GetInt("PlayerCash"));
        Assert.Equal(0, PlayerPrefs.GetInt("vehicle2Locked"));
        Assert.Equal(1, PlayerPrefs.GetInt("vehicleSelected"));
        Assert.False(Shown("SelectVehicle"));
        Assert.True(Shown("SelectLevel"));

        Run("call VehicleManager SelectVehicleBackPressed");
        Assert.Equal(2, Loads("MainMenu"));
    }

    [Theory]
    [InlineData(999, false)]
    [InlineData(1000, true)]
    [InlineData(1001, true)]
    public void AVehicleIsBoughtOnlyWhenCashCoversItsPrice(int cash, bool bought)
    {
        PlayerPrefs.SetInt("PlayerCash", cash);
        Run("call SelectVehicle SetActive true", "press VehicleNext", "call VehicleManager SelectVehicleNextButtonPressed");
        // At 999 the purchase is refused with a popup and nothing changes. At exactly 1000 or more
        // the price is taken, vehicle2Locked becomes 0 and level select opens.
        Assert.Equal(bought ? cash - 1000 : cash, PlayerPrefs.GetInt("PlayerCash"));
        Assert.Equal(bought ? 0 : 1, PlayerPrefs.GetInt("vehicle2Locked"));
        Assert.Equal(!bought, Shown("PopUp"));
        Assert.Equal(bought, Shown("SelectLevel"));
    }
}
