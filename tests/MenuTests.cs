/*
 * Loads the main menu scene and drives it by calling handler methods by name through Send. Each
 * test then checks which panels are active, the ad, sound and link lines in Output, saved
 * preferences and the scene that comes next. Tests run EngineLoop.Frame before reading the active
 * scene or start-up visibility, because those are only expected to change once a frame has run.
 * Quitting is seen through the EngineLoop.quit flag, which a test must clear itself before
 * checking a second quit path.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI.Extensions;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void MenuOpensWithItsAdsMusicAndPanel()
    {
        // Time scale and volume are set off their normal values first, so the later checks prove
        // that opening the menu restores both to 1.
        Time.timeScale = 0.5f;
        AudioListener.volume = 0f;
        Load("MainMenu");
        Assert.Contains("Ad: banner 0", Output);
        Assert.Contains("Ad: interstitial 1", Output);
        Assert.Contains("Sound: CitySound plays mmSound", Output);
        Assert.True(ConsoliAds.Instance.IsRewardedVideoAvailable(5));
        Assert.True(Shown("MainMenuPanel"));
        Assert.False(Shown("LevelSelectPanel") || Shown("CharacterSelectPanel") || Shown("CharacterGuns"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void ExitDialogTogglesAndQuits()
    {
        Load("MainMenu");
        Press(KeyCode.Escape);
        Assert.True(Shown("ExitPanel"));
        Assert.True(Shown("MenuExitPanel"));
        // Split gives one more piece than there are matches. Three pieces mean two interstitial
        // lines: one from loading and one from the exit dialog.
        Assert.Equal(2, Output.Split("Ad: interstitial 1").Length - 1);
        Send("MainUIHandler", "Exit");
        Assert.False(Shown("ExitPanel"));
        Assert.Contains("Sound: EffectsSound plays buttonSound", Output);
        // Stay and OnExit toggle the menu manager's own exit panel, separate from the UI handler's
        // ExitPanel.
        Send("MainMenuManager", "Stay");
        Assert.False(Shown("MenuExitPanel"));
        Send("MainMenuManager", "OnExit");
        Assert.True(Shown("MenuExitPanel"));
        Send("MainMenuManager", "Leave");
        Assert.True(EngineLoop.quit);
        // Cleared by hand so the second quit path is proved on its own.
        EngineLoop.quit = false;
        Send("MainUIHandler", "OnYesExit");
        Assert.True(EngineLoop.quit);
    }

    [Fact]
    public void EscapeOnlyOpensTheExitDialogFromTheMainMenuPanel()
    {
        Load("MainMenu");
        Send("MainUIHandler", "lspShowLevelSelectPanel");
        // Pressed while level select is open, the first Escape must not open the exit dialog. A
        // later press opens MenuExitPanel, and a press after that leaves it open rather than
        // closing it.
        Press(KeyCode.Escape);
        Assert.False(Shown("ExitPanel"));
        Press(KeyCode.Escape);
        Assert.True(Shown("MenuExitPanel"));
        Press(KeyCode.Escape);
        Assert.True(Shown("MenuExitPanel"));
    }

    [Fact]
    public void LevelSelectUnlocksWithVideoAndStoresTheLevel()
    {
        Load("MainMenu");
        Send("MainUIHandler", "lspShowLevelSelectPanel");
        Assert.False(Shown("MainMenuPanel"));
        // On each level thumb, child 1 acts as the lock and child 0 as the selection mark. Level 1
        // starts open and selected, and level 2 starts locked.
        Assert.False(Find("Level1").transform.GetChild(1).gameObject.activeSelf);
        Assert.True(Find("Level1").transform.GetChild(0).gameObject.activeSelf);
        Assert.True(Find("Level2").transform.GetChild(1).gameObject.activeSelf);
        Assert.True(Shown("Next"));
        // Pressing a locked thumb offers the video unlock and hides Next until the level is
        // opened.
        Send("MainUIHandler", "lspLevelThumbPressed", 2);
        Assert.True(Shown("UnlockWithVideo"));
        Assert.False(Shown("Next"));
        Send("MainUIHandler", "lspUnlockWithVideoPressed");
        Assert.Contains("Ad: rewarded video 5", Output);
        Assert.Equal(2, PersistantSingleton<LanletraGlobalGameManager>.Instance.getHighestUnlockedLevel());
        Assert.False(Find("Level2").transform.GetChild(1).gameObject.activeSelf);
        Assert.True(Shown("Next"));
        Send("MainUIHandler", "lspNextLevelScrollPressed");
        // Pages count from 0, so CurrentPage 1 is Page2.
        Assert.Equal(1, Get<ScrollSnap>("ScrollSnap").CurrentPage);
        Assert.True(Shown("Page2"));
        Send("MainUIHandler", "lspPreviousLevelScrollPressed");
        Assert.True(Shown("Page1"));
        Send("MainUIHandler", "lspNextButtonPressed");
        Assert.Equal(2, PersistantSingleton<LanletraGlobalGameManager>.Instance.currentLevel);
        Assert.True(Shown("CharacterSelectPanel"));
        Assert.False(Shown("LevelSelectPanel"));
    }

    [Fact]
    public void ThumbRulesAndVideoUnlockNeedAReadyVideo()
    {
        Load("MainMenu");
        Send("MainUIHandler", "lspShowLevelSelectPanel");
        // While only level 1 is open, pressing thumb 3 leaves the selection on level 1 and Next
        // shown, with no video offer.
        Send("MainUIHandler", "lspLevelThumbPressed", 3);
        Assert.True(Find("Level1").transform.GetChild(0).gameObject.activeSelf);
        Assert.True(Shown("Next"));
        Send("MainUIHandler", "lspLevelThumbPressed", 2);
        // Showing video 5 directly uses it up, so the unlock press that follows finds no ready
        // video. Level 2 stays locked and the offer stays open until the second press.
        ConsoliAds.Instance.ShowRewardedVideo(5);
        Send("MainUIHandler", "lspUnlockWithVideoPressed");
        Assert.Equal(1, PersistantSingleton<LanletraGlobalGameManager>.Instance.getHighestUnlockedLevel());
        Assert.True(Shown("UnlockWithVideo"));
        Send("MainUIHandler", "lspUnlockWithVideoPressed");
        Assert.Equal(2, PersistantSingleton<LanletraGlobalGameManager>.Instance.getHighestUnlockedLevel());
        // With video unlock turned off, pressing thumb 3 is expected to select level 2, the
        // highest open level.
        Find("MainUIHandler").GetComponent<MainUIHandler>().canUnlockWithVideo = false;
        Send("MainUIHandler", "lspLevelThumbPressed", 3);
        Assert.True(Find("Level2").transform.GetChild(0).gameObject.activeSelf);
        Send("MainUIHandler", "lspBackButtonPressed");
        Assert.True(Shown("MainMenuPanel"));
        Assert.False(Shown("LevelSelectPanel"));
    }

    [Fact]
    public void CharacterSelectLeadsToTheTutorialThenTheGame()
    {
        Load("MainMenu");
        Send("MainUIHandler", "mmpPlayButtonPressed");
        Assert.True(Shown("CharacterSelectPanel") && Shown("CharacterGuns"));
        // Two Next presses go from character select to the sharks panel and then start loading.
        // With no Tu pref this loads the tutorial scene.
        Send("MainUIHandler", "cspNextButtonPressed");
        Assert.True(Shown("SharksPanel") && Shown("ModelsSharks"));
        Assert.False(Shown("CharacterSelectPanel"));
        Send("MainUIHandler", "cspNextButtonPressed");
        EngineLoop.Frame(0.1f);
        Assert.Equal("TutorialGamePlay", SceneManager.GetActiveScene().name);
        Load("MainMenu");
        // With Tu set to 1, the same path loads build index 1 instead.
        PlayerPrefs.SetInt("Tu", 1);
        Send("MainUIHandler", "mmpPlayButtonPressed");
        Send("MainUIHandler", "cspNextButtonPressed");
        Send("MainUIHandler", "cspNextButtonPressed");
        EngineLoop.Frame(0.1f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void CharacterSelectBackOkAndMenuManagerPlay()
    {
        Load("MainMenu");
        Send("MainUIHandler", "mmpPlayButtonPressed");
        Send("MainUIHandler", "cspNextButtonPressed");
        Send("MainUIHandler", "cspBackButtonPressed");
        Assert.True(Shown("MainMenuPanel"));
        Assert.False(Shown("SharksPanel") || Shown("CharacterSelectPanel"));
        Send("MainUIHandler", "OnOkDisable");
        Assert.False(Shown("RewardedVideoPanel"));
        Send("MainMenuManager", "OnPlay");
        Assert.True(Shown("LoadingPanel"));
        EngineLoop.Frame(0.1f);
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void StoreLinksOpen()
    {
        Load("MainMenu");
        // Every link handler is called, then OnRateUS in a loaded game. Each Contains searches the
        // whole Output, so the order in which the links opened is not checked.
        Send("MainUIHandler", "mmpRateUsPressed");
        Send("MainUIHandler", "mmpMoreGamesPressed");
        Send("MainMenuManager", "RateUs");
        Game();
        Send("LocalGameManager", "OnRateUS");
        Assert.Contains("Application.OpenURL: market://details?id=com.example.game\n", Output);
        Assert.Contains("Application.OpenURL: https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en", Output);
        Assert.Contains("Application.OpenURL: \n", Output);
        Assert.Contains("Application.OpenURL: market://details?id=com.example.sharkgame", Output);
        Assert.Equal(1, PlayerPrefs.GetInt("Rate"));
    }

    [Fact]
    public void RemoveAdsIsNeverBoughtHereAndHidesOnceBought()
    {
        Load("MainMenu");
        // The purchase is reported as not bought and leaves the pref at 0, so the button is still
        // shown after a frame. Once the pref is 1, a reloaded menu hides it.
        Send("RemoveAds", "RemoveAds", "remove_ads");
        Assert.Contains("IAP: remove_ads not bought", Output);
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));
        EngineLoop.Frame(0.1f);
        Assert.True(Shown("RemoveAds"));
        PlayerPrefs.SetInt("RemoveAds", 1);
        Load("MainMenu");
        EngineLoop.Frame(0.1f);
        Assert.False(Shown("RemoveAds"));
    }
}
