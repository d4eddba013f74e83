/*
 * Runs the main-menu scene. Panels are shown or hidden by setting menuState and calling
 * switchScreen, and button callbacks move the player between the main menu, level select and
 * character/shark select, playing a click sound through the persistent SoundManager and triggering
 * ads along the way. Level select reads the highest unlocked level from the global game manager,
 * draws lock and highlight images on 1-based thumbnails, and can unlock the next level with a
 * rewarded video. The chosen level is written to the game manager before character select. The
 * last confirm press loads either the tutorial scene or the gameplay scene, depending on a
 * PlayerPrefs value.
 */
using System;
using UnityEngine.UI;
using Random = UnityEngine.Random;

using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI.Extensions;
using UnityEngine.SceneManagement;
using System.Linq.Expressions;
public class MainUIHandler : MonoBehaviour
{
    /// <summary>
    /// The current screen. Callers set this first and then call switchScreen, which reads it to
    /// decide which panels to toggle.
    /// </summary>
    public MainUIState menuState;
    [Header("Main Menu")]
    public GameObject mainMenuPanel;
    public GameObject exitPanel;
    [Header("Level Select")]
    public GameObject levelSelectPanel;
    /// <summary>
    /// Thumbnails in level order: index i shows level i + 1. Every entry needs both lockImage and
    /// selectedImage assigned.
    /// </summary>
    public UILevelSelectThumb[] allThumbs;
    public GameObject unlockWithVideoButton;
    public GameObject nextButton;
    /// <summary>
    /// When false, presses on any thumbnail above the highest unlocked level are ignored.
    /// </summary>
    public bool canUnlockWithVideo;
    public ScrollSnap scSnap;
    [Header("Character Select")]
    public GameObject characterSelectPanel;
    [Header("Character Select")]
    public GameObject SharksPanel;
    public GameObject characterGuns;
    public GameObject ModelsSharks;
    public GameObject rewardeVideoPanel;
    /// <summary>
    /// 1-based level number of the highlighted thumbnail. lspNextButtonPressed copies it into the
    /// game manager's currentLevel.
    /// </summary>
    public int currentlySelectedThumb = 1;


    // Start is called before the first frame update
    void Start()
    {
        ConsoliAds.Instance.LoadRewarded(5);
        ConsoliAds.Instance.ShowBanner(0);
        showMainMenuPanel();
        MonoBehaviourSingletonPersistent<SoundManager>.Instance.CityBgSound(MonoBehaviourSingletonPersistent<SoundManager>.Instance.mmSound);
        // Time.timeScale and AudioListener.volume are global and persist across scene loads, so
        // both are restored to normal when the menu starts.
        Time.timeScale = 1f;
        AudioListener.volume = 1f;
    }





    void Update()
    {
        // Escape only acts while the main menu panel is visible, so it does nothing on the other
        // screens.
        if (Input.GetKeyDown(KeyCode.Escape) && mainMenuPanel.activeSelf)
        {
            Exit();

        }
    }
    public void Exit()
    {
        // Exit toggles the panel. The first call opens it and shows an interstitial, and the next
        // call closes it with a click sound.
        if (exitPanel.activeSelf == true)
        {
            //close the panel and continue
            MonoBehaviourSingletonPersistent<SoundManager>.Instance.EffectsSounds(MonoBehaviourSingletonPersistent<SoundManager>.Instance.buttonSound);
        }
        else
        {
            ConsoliAds.Instance.ShowInterstitial(1);
        }
        exitPanel.SetActive(!exitPanel.activeSelf);
    }
    public void OnYesExit()
    {
        Application.Quit();
        MonoBehaviourSingletonPersistent<SoundManager>.Instance.EffectsSounds(MonoBehaviourSingletonPersistent<SoundManager>.Instance.buttonSound);

    }

    void switchScreen()
    {
        // SharksPanel and ModelsSharks are not touched here. Code that leaves the shark screen
        // must hide them itself.
        switch (menuState)
        {
            case MainUIState.MainMenu:
                mainMenuPanel.SetActive(true);
                levelSelectPanel.SetActive(false);
                characterSelectPanel.SetActive(false);
                characterGuns.SetActive(false);
                break;
            case MainUIState.LevelSelect:
                mainMenuPanel.SetActive(false);
                // The level panel is activated through lspOpenLevelSelectPanel instead of
                // SetActive, so lock states and the selection are refreshed each time it opens.
                lspOpenLevelSelectPanel();
                characterSelectPanel.SetActive(false);
                characterGuns.SetActive(false);
                break;
            case MainUIState.CharacterSelect:
                mainMenuPanel.SetActive(false);
                levelSelectPanel.SetActive(false);
                characterSelectPanel.SetActive(true);
                characterGuns.SetActive(true);
                break;
            case MainUIState.Misc:
                mainMenuPanel.SetActive(false);
                levelSelectPanel.SetActive(false);
                characterSelectPanel.SetActive(false);
                characterGuns.SetActive(false);
                break;
            default:
                break;
        }
    }
    public void showMainMenuPanel()
    {
        menuState = MainUIState.MainMenu;
        ConsoliAds.Instance.ShowInterstitial(1);
        switchScreen();
    }
    // MMP = MainMenuPanel
    public void mmpPlayButtonPressed()
    {
        menuState = MainUIState.CharacterSelect;
        switchScreen();
        MonoBehaviourSingletonPersistent<SoundManager>.Instance.EffectsSounds(MonoBehaviourSingletonPersistent<SoundManager>.Instance.buttonSound);
    }
    public void mmpRateUsPressed()
    {
        MonoBehaviourSingletonPersistent<SoundManager>.Instance.EffectsSounds(MonoBehaviourSingletonPersistent<SoundManager>.Instance.buttonSound);
        Application.OpenURL("market://details?id=com.example.game");
    }

    public void mmpMoreGamesPressed()
    {

        MonoBehaviourSingletonPersistent<SoundManager>.Instance.EffectsSounds(MonoBehaviourSingletonPersistent<SoundManager>.Instance.buttonSound);
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en");
    }

    // LSP = LevelSelectPanel
    public void lspShowLevelSelectPanel()
    {
        menuState = MainUIState.LevelSelect;
        switchScreen();
    }
    private void lspOpenLevelSelectPanel()
    {
        levelSelectPanel.SetActive(true);
        setupLevelLockUnlockStatus();
        // No thumbnail has number -1, so this clears every highlight before the default selection
        // is applied.
        deselectAllThumbsExcept(-1);
        // Resets to level 1 on each opening. For example, with a highest level of 0 and
        // canUnlockWithVideo true, thumb 1 equals 0 + 1, so the unlock button is shown instead of
        // the next button.
        currentlySelectedThumb = 1;
        lspLevelThumbPressed(currentlySelectedThumb);
    }
    public void lspLevelThumbPressed(int thumbNum)
    {
        int highestLevel = PersistantSingleton<LanletraGlobalGameManager>.Instance.getHighestUnlockedLevel();
        // Example with a highest level of 3: thumbs 1 to 3 are selected with the next button
        // showing, thumb 4 is selected with the unlock button only if canUnlockWithVideo is true,
        // and thumb 5 or higher leaves the selection unchanged.
        if (thumbNum <= highestLevel)
        {
            currentlySelectedThumb = thumbNum;
            deselectAllThumbsExcept(currentlySelectedThumb);
            unlockWithVideoButton.SetActive(false);
            nextButton.SetActive(true);
        }
        else if (canUnlockWithVideo)
        {
            // Only the single level right after the highest unlocked one can be offered for video
            // unlock.
            if (thumbNum == (highestLevel + 1))
            {
                currentlySelectedThumb = thumbNum;
                deselectAllThumbsExcept(currentlySelectedThumb);
                unlockWithVideoButton.SetActive(true);
                nextButton.SetActive(false);
            }
        }
        else
        {
            // do nothing
        }
    }
    public void lspNextLevelScrollPressed()
    {
        scSnap.NextScreen();
    }
    public void lspPreviousLevelScrollPressed()
    {
        scSnap.PreviousScreen();
    }
    public void lspNextButtonPressed()
    {
        MonoBehaviourSingletonPersistent<SoundManager>.Instance.EffectsSounds(MonoBehaviourSingletonPersistent<SoundManager>.Instance.buttonSound);
        PersistantSingleton<LanletraGlobalGameManager>.Instance.currentLevel = currentlySelectedThumb;
        cspShowLevelSelectPanel();
    }
    public void lspBackButtonPressed()
    {
        MonoBehaviourSingletonPersistent<SoundManager>.Instance.EffectsSounds(MonoBehaviourSingletonPersistent<SoundManager>.Instance.buttonSound);
        showMainMenuPanel();
    }
    public void lspUnlockWithVideoPressed()
    {
        MonoBehaviourSingletonPersistent<SoundManager>.Instance.EffectsSounds(MonoBehaviourSingletonPersistent<SoundManager>.Instance.buttonSound);
        // If no rewarded video is ready, a load is requested so that a later press can succeed.
        if (ConsoliAds.Instance.IsRewardedVideoAvailable(5))
        {
            ConsoliAds.Instance.ShowRewardedVideo(5);
            ConsoliAds.Instance.LoadRewarded(5);
            // Raises the stored highest level to the selected thumb, then redraws the locks and
            // reselects the thumb so the next button replaces the unlock button.
            PersistantSingleton<LanletraGlobalGameManager>.Instance.forceSetHighestLevel(currentlySelectedThumb);
            setupLevelLockUnlockStatus();
            lspLevelThumbPressed(currentlySelectedThumb);
        }
        else
        {
            ConsoliAds.Instance.LoadRewarded(5);
        }
    }

    private void deselectAllThumbsExcept(int thumbNumber)
    {
        for (int i = 0; i < allThumbs.Length; ++i)
        {
            // Converts the 0-based array index to the 1-based thumb number before comparing.
            if ((i + 1) == thumbNumber)
            {
                allThumbs[i].selectedImage.gameObject.SetActive(true);
            }
            else
            {
                allThumbs[i].selectedImage.gameObject.SetActive(false);
            }
        }
    }
    private void setAllLockSprites()
    {
        for (int i = 0; i < allThumbs.Length; ++i)
        {
            allThumbs[i].lockImage.gameObject.SetActive(true);
        }
    }
    private void setupLevelLockUnlockStatus()
    {
        // Locks every thumbnail first, then unlocks the first highestLevel entries, so a level
        // count of 2 leaves indices 0 and 1 unlocked and the rest locked.
        setAllLockSprites();
        int highestLevel = PersistantSingleton<LanletraGlobalGameManager>.Instance.getHighestUnlockedLevel();
        for (int i = 0; i < highestLevel; ++i)
        {
            allThumbs[i].lockImage.gameObject.SetActive(false);
        }
    }

    // CSP = CharacterSelectPanel
    public void cspShowLevelSelectPanel()
    {
        menuState = MainUIState.CharacterSelect;
        switchScreen();
    }
    public void cspNextButtonPressed(int weaponIndex, string weaponName)
    {
        
        MonoBehaviourSingletonPersistent<SoundManager>.Instance.EffectsSounds(MonoBehaviourSingletonPersistent<SoundManager>.Instance.buttonSound);
        // Confirming takes two presses. While the gun/character panel is visible, the press
        // switches to the shark panel. Once that panel is hidden, the press loads a scene.
        if (characterSelectPanel.activeSelf == true)
        {
            characterSelectPanel.SetActive(false);
            characterGuns.SetActive(false);
            SharksPanel.SetActive(true);
            ModelsSharks.SetActive(true);
            ConsoliAds.Instance.ShowInterstitial(1);
        }
        else if (PlayerPrefs.GetInt("Tu") != 1)
        {
            // Any stored value other than 1 under key Tu, including a missing key, which reads as
            // 0, sends the player to the tutorial scene.
            UnityEngine.SceneManagement.SceneManager.LoadScene("TutorialGamePlay");
        }
        else
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("GamePlay");
        }
    }

    public void cspBackButtonPressed()
    {
        MonoBehaviourSingletonPersistent<SoundManager>.Instance.EffectsSounds(MonoBehaviourSingletonPersistent<SoundManager>.Instance.buttonSound);
        MonoBehaviourSingletonPersistent<SoundManager>.Instance.EffectsSounds(MonoBehaviourSingletonPersistent<SoundManager>.Instance.buttonSound);
        // Hides both the character and shark screens before returning, because switchScreen does
        // not manage the shark objects.
        characterSelectPanel.SetActive(false);
        characterGuns.SetActive(false);
        SharksPanel.SetActive(false);
        ModelsSharks.SetActive(false);
        showMainMenuPanel();
    }
    public void OnOkDisable()
    {
        // Hides the rewarded-video panel if it is open; the click sound plays either way.
        if (rewardeVideoPanel.activeSelf == true)
        {
            rewardeVideoPanel.SetActive(false);
        }
        MonoBehaviourSingletonPersistent<SoundManager>.Instance.EffectsSounds(MonoBehaviourSingletonPersistent<SoundManager>.Instance.buttonSound);
    }
}
