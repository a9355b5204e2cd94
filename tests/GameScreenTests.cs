/*
 * Checks the game scene's screens through GameManager's public methods, called as the host's
 * button clicks would call them: the opening briefing, pause and settings time scales, the
 * countdown, damage, the hit message, level progression and the HUD. Each test starts from Open,
 * then reads panel activeSelf, Time.timeScale, PlayerPrefs through Preferences and the ad stub's
 * log.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameScreenTests
{
    /// <summary>
    /// PlayerPrefs and the ad log are emptied before loading, so the scene's Awake and Start see
    /// default progress and every logged ad comes from this scene.
    /// </summary>
    internal static GameManager Open(string scene)
    {
        PlayerPrefs.DeleteAll();
        TelneTroAds.Instance.asked.Clear();
        Host.Load(scene);
        return GameManager.instance;
    }

    /// <summary>
    /// Loading the game scene logs one interstitial, so a count of 2 means exactly one more.
    /// </summary>
    static int Interstitials() => TelneTroAds.Instance.asked.Count(a => a == "ShowInterstitial");

    [Fact]
    public void LevelStartShowsTheBriefingForTenSeconds()
    {
        var gm = Open("GamePlay");
        // Load's frame has run start-up, so the log holds just these two calls and the wait
        // overlay is already at alpha 0.
        Assert.Equal(new[] { "HideBanner", "ShowInterstitial" }, TelneTroAds.Instance.asked);
        Assert.Equal(0f, gm.pnWait.GetComponent<Image>().alpha);
        Assert.True(gm.dailGamePlay.activeSelf);
        // Shown at 9.5 seconds and gone by 10.5, which keeps the briefing near ten seconds.
        Engine.Run(9.5f);
        Assert.True(gm.msnPanel.gameObject.activeSelf);
        Engine.Run(1f);
        Assert.False(gm.msnPanel.gameObject.activeSelf);
    }

    [Fact]
    public void PauseStopsTimeAndEveryWayOutOfSettingsRestoresIt()
    {
        var gm = Open("GamePlay");
        gm.BtnPause();
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(2, Interstitials());
        gm.BtnResume();
        Assert.Equal(1f, Time.timeScale);
        // Each way out follows its own SettingBtn, so any closer that left the 0.1 time scale or
        // the banner fails here.
        foreach (var close in new System.Action[] { gm.Setting_Hide_Btn, gm.Steering, gm.Arrows, gm.Accelrometer })
        {
            gm.SettingBtn();
            Assert.Equal(0.1f, Time.timeScale);
            Assert.Equal("ShowBanner", TelneTroAds.Instance.asked.Last());
            close();
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal("HideBanner", TelneTroAds.Instance.asked.Last());
            Assert.False(gm.pnSetting.activeSelf);
        }
    }

    [Fact]
    public void CountdownShowsMinutesAndSecondsEndsTheGameOnceAndStopsAfterLevelComplete()
    {
        var gm = Open("GamePlay");
        // 62.5 less one frame's 1/30 second is about 62.47, which reads as 1 minute and 2 whole
        // seconds.
        gm.m_leftTime = 62.5f;
        Engine.Frame();
        Assert.Equal("1:02", gm.m_text.text);
        Engine.Run(63f);
        Assert.True(gm.dailGameOver.activeSelf);
        Engine.Run(1f);
        Assert.Equal(2, Interstitials());

        gm = Open("GamePlay");
        // Completing the level stops the countdown: two seconds later the time left is still
        // exactly 1.
        gm.LevelComplete();
        gm.m_leftTime = 1f;
        Engine.Run(2f);
        Assert.Equal(1f, gm.m_leftTime);
        Assert.False(gm.dailGameOver.activeSelf);
    }

    [Fact]
    public void DamageEndsTheGameAtZeroHealthAndTheGameOverButtonsLoadScenes()
    {
        var gm = Open("GamePlay");
        gm.DamagingCar(0.5f);
        Assert.False(gm.dailGameOver.activeSelf);
        gm.DamagingCar(0.5f);
        // The frame lets the manager react to zero health; a third hit after that must log no
        // further interstitial.
        Engine.Frame();
        Assert.True(gm.dailGameOver.activeSelf);
        Assert.Equal(2, Interstitials());
        Assert.True(gm.pnWait.activeSelf);
        Assert.Equal(1f, gm.pnWait.GetComponent<Image>().alpha);
        gm.DamagingCar(0.5f);
        Engine.Frame();
        Assert.Equal(2, Interstitials());
        gm.BtnReplay();
        Assert.Equal("Loading", SceneManager.GetSceneAt(0).name);
        Engine.Frame();
        // BtnReplay loaded a new scene and destroyed gm's objects, so the rest goes through
        // GameManager.instance.
        GameManager.instance.LevelComplete();
        GameManager.instance.DamagingCar(1f);
        Assert.False(GameManager.instance.dailGameOver.activeSelf);
        GameManager.instance.BtnMainMenu();
        Assert.Equal("MainMenu", SceneManager.GetSceneAt(0).name);
    }

    [Fact]
    public void HittingAPersonShowsTheMessageForTenSeconds()
    {
        var gm = Open("GamePlay");
        Engine.Run(11f);
        // After 11 seconds the opening briefing is over, so the panel shown next belongs to the
        // hit message.
        gm.KilledPerson();
        Assert.True(gm.msnPanel.gameObject.activeSelf);
        Assert.Equal("Oh no.. You hit a person", gm.gameMsgs.text);
        Engine.Run(9.5f);
        Assert.True(gm.msnPanel.gameObject.activeSelf);
        Engine.Run(1f);
        Assert.False(gm.msnPanel.gameObject.activeSelf);
    }

    [Fact]
    public void NextRaisesLevelAndUnlockLevelUpToTheNumberOfLevels()
    {
        var gm = Open("GamePlay");
        // From Level 3 with 9 unlocked, Next should give Level 4 and unlock 10; a second Next must
        // not pass 10, the number of Level objects.
        Preferences.Instance.Level = 3;
        Preferences.Instance.UnlockLevel = 9;
        gm.LevelComplete();
        Engine.Frame();
        Assert.True(gm.dialLevelComplete.activeSelf);
        Assert.True(gm.nextBtn.activeSelf);
        Assert.Equal(2, Interstitials());
        gm.NextBtn();
        Assert.Equal("Loading", SceneManager.GetSceneAt(0).name);
        Assert.Equal(4, Preferences.Instance.Level);
        Assert.Equal(10, Preferences.Instance.UnlockLevel);
        Engine.Frame();
        GameManager.instance.NextBtn();
        Assert.Equal(10, Preferences.Instance.UnlockLevel);

        Engine.Frame();
        Preferences.Instance.Level = 10;
        GameManager.instance.LevelComplete();
        Assert.False(GameManager.instance.nextBtn.activeSelf);
    }

    [Fact]
    public void HudShowsCashPlaysHornAndSirenAndClosesItsDialogs()
    {
        var gm = Open("GamePlay");
        // The frame lets the HUD pick up the cash just stored.
        PlayerPrefs.SetInt("Total_Cash", 250);
        Engine.Frame();
        Assert.Equal("250", gm.CashTxt.text);
        gm.HornPlay(null);
        gm.SirenPlay(null);
        Assert.Equal(new[] { gm.horn, gm.siren }, gm._audiosrc.played);
        gm.NoCash();
        gm.OkeyNoCash();
        Assert.False(gm.dialNoCash.activeSelf);
        gm.OkeyBtnParkPopUp();
        Assert.False(gm.diaParkPouUp.activeSelf);
    }
}
