/*
 * Tests the canvas menu by driving its button handlers directly and checking which panels are
 * active, the game time scale, the button sounds played and the ad or store calls recorded by
 * TelneTroAds. Each test reopens the main menu through the shared GameScreenTests helper, so the
 * tests do not depend on one another's panel state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    static CanvasMenu Open()
    {
        // The time scale is set to zero first so the first test can show that opening the menu
        // sets it back to one.
        Time.timeScale = 0f;
        GameScreenTests.Open("MainMenu");
        return CanvasMenu.instance;
    }

    [Fact]
    public void MenuOpensOnTheMainMenuWithABanner()
    {
        var menu = Open();
        Assert.True(menu.dailMainMenu.activeSelf);
        Assert.False(menu.dialVehicleSelection.activeSelf);
        Assert.False(menu.dailLevelSelection.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(new[] { "ShowBanner" }, TelneTroAds.Instance.asked);
    }

    [Fact]
    public void EveryButtonClicksAndNavigatesBetweenPanels()
    {
        var menu = Open();
        menu.BtnPlay();
        Assert.False(menu.dailMainMenu.activeSelf);
        Assert.True(menu.dialVehicleSelection.activeSelf);
        menu.VehicleBackBtn();
        Assert.True(menu.dailMainMenu.activeSelf);
        Assert.False(menu.dialVehicleSelection.activeSelf);
        menu.BtnPlay();
        menu.VehicleNextBtn();
        Assert.True(menu.dailLevelSelection.activeSelf);
        Assert.False(menu.dialVehicleSelection.activeSelf);
        menu.BtnMainMenu();
        Assert.True(menu.dialVehicleSelection.activeSelf);
        Assert.False(menu.dailLevelSelection.activeSelf);
        // Going back from level selection lands on vehicle selection, not the main menu, and that
        // step also asks for an interstitial.
        Assert.Equal("ShowInterstitial", TelneTroAds.Instance.asked.Last());
        menu.BtnSound();
        menu.Remove_Ads_btn();
        // Seven sounds, one for each handler called above: Play, Back, Play, Next, MainMenu, Sound
        // and Remove Ads.
        Assert.Equal(Enumerable.Repeat(menu.buttonSound, 7), menu.GetComponent<AudioSource>().played);
    }

    [Fact]
    public void ExitDialogGoesBackOrQuits()
    {
        var menu = Open();
        menu.BtnExit();
        Assert.True(menu.dailExit.activeSelf);
        Assert.False(menu.dailMainMenu.activeSelf);
        menu.BtnExitNo();
        Assert.False(menu.dailExit.activeSelf);
        Assert.True(menu.dailMainMenu.activeSelf);
        Application.quitAsked = false;
        menu.BtnExitYes();
        Assert.True(Application.quitAsked);
    }

    [Fact]
    public void StoreButtonsGoToTheStoreAndRemoveAdsAnswersUnpaid()
    {
        var menu = Open();
        menu.RateNow();
        menu.MoreGames();
        menu.Remove_Ads_btn();
        menu.BtnMainMenu();
        // Without a completed purchase, Remove Ads records an unpaid answer instead of removing
        // ads.
        Assert.Equal(new[] { "ShowBanner", "RateUsBtn", "MoreGamesBtn", "Remove_Ads_Btn: unpaid", "ShowInterstitial" }, TelneTroAds.Instance.asked);
        var gm = GameScreenTests.Open("GamePlay");
        gm.BtnRateGame();
        gm.BtnMoreGames();
        // This list starts with HideBanner and ShowInterstitial from the gameplay screen opening,
        // and none of the menu calls above appear in it.
        Assert.Equal(new[] { "HideBanner", "ShowInterstitial", "RateUsBtn", "MoreGamesBtn" }, TelneTroAds.Instance.asked);
    }
}
