/*
 * Checks the splash, main menu and level selection scenes: load timing, start-up settings, ads
 * requested only on Android, the refused remove-ads purchase, button sounds, level unlocking and
 * page arrows.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void SplashLoadsTheMenuAfterSixSeconds()
    {
        // The splash sets 60 fps, logs analytics start and opens the menu between 5.8 and 6.1 s.
        Load(0);
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Contains("GameAnalytics: initialized\nGameAnalytics: Start SplashScreen", Log);
        Run(5.8f);
        Assert.Null(Find<MainMenu>());
        Run(0.3f);
        Assert.NotNull(Find<MainMenu>());
    }

    [Fact]
    public void MenuStartShowsAdsOnlyOnPhones()
    {
        // timeScale is set to 0 first so the assert shows the menu restores it to 1.
        Time.timeScale = 0;
        Load(1);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, Find<MainMenu>().play_Button_Anim.playedState);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Contains("Start MainMenu", Log);
        Assert.DoesNotContain("Ads:", Log);

        // On the default Linux platform no "Ads:" line appears. Switching to Android and reloading
        // requests banner 0 and interstitial 0.
        Application.platform = RuntimePlatform.Android;
        Load(1);
        Assert.Contains("Ads: banner 0", Log);
        Assert.Contains("Ads: interstitial 0", Log);
    }

    [Fact]
    public void PlayLoadsLevelSelectionWhileTheBarFills()
    {
        Load(1);
        MainMenu menu = Find<MainMenu>();
        // Play plays startBtnSound, shows the loading dialog at 0 fill and requests interstitial
        // 3. After one step the bar is full and level selection is loaded.
        menu.PlayButton();
        Assert.Same(menu.startBtnSound, menu.myAudio.lastClip);
        Assert.True(menu.LoadingDailog.gameObject.activeSelf);
        Assert.Contains("Ads: interstitial 3", Log);
        Assert.Equal(0, menu.loadingSlider.fillAmount);
        Run(0.04f);
        Assert.Equal(1, menu.loadingSlider.fillAmount);
        Assert.NotNull(Find<LevelSelection>());
    }

    [Fact]
    public void RemoveAdsIsRefusedAndAdsStay()
    {
        Application.platform = RuntimePlatform.Android;
        Load(1);
        MainMenu menu = Find<MainMenu>();
        // Billing reports product 0 as not purchased, so RemoveAds stays 0. The next Play still
        // hides the banner.
        menu.RemoveAdsButton();
        Assert.True(menu.myAudio.isPlaying);
        Assert.Contains("Billing: product 0 not purchased", Log);
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));
        menu.PlayButton();
        Assert.Contains("Ads: banner hidden", Log);
    }

    [Fact]
    public void MoreGamesAndRateUsClick()
    {
        Load(1);
        MainMenu menu = Find<MainMenu>();
        menu.MoreGamesButton();
        Assert.True(menu.myAudio.isPlaying);
        // Stopping the audio between clicks makes the second isPlaying check depend on RateUs
        // alone.
        menu.myAudio.Stop();
        menu.RateUsButton();
        Assert.True(menu.myAudio.isPlaying);
    }

    [Fact]
    public void LevelSelectionOpensUnlockedLevelsOnTheFirstPage()
    {
        // With 3 levels unlocked, buttons 0 to 3 are usable, so button i opens when i <=
        // UnlockedLevels. The first page of ten is shown.
        PlayerPrefs.SetInt("UnlockedLevels", 3);
        Load(2);
        LevelSelection selection = Find<LevelSelection>();
        for (int i = 0; i < 20; i++)
            Assert.Equal(i <= 3, selection.levelBtns[i].GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.Contains("Start Level Selection", Log);
        Assert.True(selection.firstTenLevels.activeSelf);
        Assert.False(selection.lastTenLevels.activeSelf);
    }

    [Fact]
    public void ArrowsSwitchPagesAndBackReturnsToMenu()
    {
        Load(2);
        LevelSelection selection = Find<LevelSelection>();
        // The arrows toggle between the two pages of ten. Back plays a sound, shows loading and
        // returns to the menu after one step.
        selection.RightArrow();
        Assert.False(selection.firstTenLevels.activeSelf);
        Assert.True(selection.lastTenLevels.activeSelf);
        selection.LeftArrow();
        Assert.True(selection.firstTenLevels.activeSelf);
        Assert.False(selection.lastTenLevels.activeSelf);

        selection.BackToMenu();
        Assert.True(selection.myAudio.isPlaying);
        Assert.True(selection.LoadingDailog.gameObject.activeSelf);
        Run(0.04f);
        Assert.Equal(1, selection.LoadingFiller.fillAmount);
        Assert.NotNull(Find<MainMenu>());
    }
}
