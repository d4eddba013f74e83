/*
 * Drives one gameplay scene's loop. On start it either runs the tutorial or, after a delay,
 * activates the current entry of customScenes as the next objective. OnComplete advances or
 * randomizes the saved scene index and may show a rate prompt. It then polls until the objective
 * panel hides, and either offers a rewarded-video panel or starts the next objective. Fail, pause,
 * resume and revive paths switch UI states through UIManager and hold Time.timeScale near zero
 * while a panel is open. Progress is kept in the PlayerPrefs keys CurrentScene, seqComp, Tu, Rate
 * and CC.
 */
using HWRWeaponSystem;
using Invector.CharacterController;
using LanleTra.CoreSDK;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

[Serializable]
public class LocalGameManager : MonoBehaviour
{
    public UIState uiState;
    /// <summary>
    /// Assigned in Awake; if several exist, the last one to wake is the one reachable here.
    /// </summary>
    public static LocalGameManager instance;
    /// <summary>
    /// Stored by Fail so that OnWacthVideo can tell a health failure from the other reasons.
    /// </summary>
    LevelFailReason levelFail;
    public string[] play;
    public string sequence;
    public int seqNo;
    public GameObject arrows;
    public Camera cam;
    public UnityEvent OnStart = new UnityEvent();
    public UnityEvent OnEnd = new UnityEvent();
    public GameObject transformButton;

    public List<Transform> tempList;
    /// <summary>
    /// Counts completed objectives in this scene load; OnComplete offers the rate prompt on every
    /// even count.
    /// </summary>
    int rateUs;
    public Vector3 temp;
    public WeaponController weaponContr;
    public CustomSceneMangement[] customScenes;
    /// <summary>
    /// Index into customScenes, read from the CurrentScene PlayerPref in Start and saved back by
    /// OnComplete.
    /// </summary>
    public int currentScene;
    public GameObject bullet;
    /// <summary>
    /// Becomes 1 once every scene has been played in order; after that OnComplete picks scenes at
    /// random.
    /// </summary>
    public int seqComplete;
    /// <summary>
    /// Counts the objectives started in this scene load; StartMission reports it to analytics.
    /// </summary>
    public int totalSesssions;
    public GameObject[] shark;

    void Awake()
    {
        instance=this;
        SetSharkColor();
        // Preloads rewarded placement 6, the placement that CheckingForVideoReward, OnHealthUp and
        // OnWacthVideo later check.
        ConsoliAds.Instance.LoadRewarded(6);
    }
    void SetSharkColor()
    {
        // PlayerPrefs.GetInt returns 0 when CC was never saved, so the first shark in the array is
        // the default.
        shark[PlayerPrefs.GetInt("CC")].gameObject.SetActive(true);
    }
    void Start()
    {
        seqNo=0;
        totalSesssions=0;
        currentScene=PlayerPrefs.GetInt("CurrentScene");
        seqComplete=PlayerPrefs.GetInt("seqComp");
        // A Tu value of 1 means the tutorial is done; both branches wait 4 seconds before they
        // start anything.
        if(PlayerPrefs.GetInt("Tu")==1)
        {
            Invoke("StartMission", 4);
        }
        else
        {
            ObjectiveManager.instance.StartText("Training mission started","Tutorial");
            Invoke("StartTutorial",4);
        }
        MonoBehaviourSingletonPersistent<SoundManager>.Instance.CityBgSound(MonoBehaviourSingletonPersistent<SoundManager>.Instance.citybg);
        AudioListener.volume=1;
        // Time.timeScale is global and survives scene loads, so it is reset here after a pause or
        // fail panel left it near zero.
        Time.timeScale=1;
        rateUs=0;
        temp=Vector3.zero;
        SetUnderWaterScene(false);
    }
    public void TutorialComplete()
    {
        transformButton.SetActive(true);
    }
    public void AfterTutorialTransformation()
    {
        Invoke("StartMission",2);
        LanletraAnalyticsManager.reportGeneralEvent("Tutorial Completed");
    }
    /// <summary>
    /// Fog follows the flag. The ambient clip is only requested when it differs from the wanted
    /// one, so a loop that is already playing is not replaced.
    /// </summary>
    public void SetUnderWaterScene(bool check)
    {
        PlayerManager.instance.underWater=check;
        if(check==false)
        {
            RenderSettings.fog=check;
            if( MonoBehaviourSingletonPersistent<SoundManager>.Instance.bgAmbientCity.clip != MonoBehaviourSingletonPersistent<SoundManager>.Instance.citybg)
            {
                MonoBehaviourSingletonPersistent<SoundManager>.Instance.CityBgSound(MonoBehaviourSingletonPersistent<SoundManager>.Instance.citybg);
            }
        }
        else if(check)
        {
            RenderSettings.fog=check;
            if( MonoBehaviourSingletonPersistent<SoundManager>.Instance.bgAmbientCity.clip != MonoBehaviourSingletonPersistent<SoundManager>.Instance.chaseChase)
            {
                MonoBehaviourSingletonPersistent<SoundManager>.Instance.CityBgSound(MonoBehaviourSingletonPersistent<SoundManager>.Instance.chaseChase);
            }
        }

    }
    void StartTutorial()
    {
        // Hidden during the tutorial; TutorialComplete shows it again, and
        // AfterTutorialTransformation then starts the first objective.
        transformButton.SetActive(false);
        TutorialManager.instance.StartTutorialSeq();
        LanletraAnalyticsManager.reportGeneralEvent("Tutorial Started");
    }
    void StartMission()
    {
        MonoBehaviourSingletonPersistent<SoundManager>.Instance.EffectsSounds(MonoBehaviourSingletonPersistent<SoundManager>.Instance.missionStart);
        totalSesssions+=1;
        LanletraAnalyticsManager.reportGeneralEvent("Total Objectives player = "+totalSesssions);
        // OnComplete has already moved currentScene on, so each call activates the next
        // objective's scene object.
        customScenes[currentScene].gameObject.SetActive(true);
        OnStart.Invoke();
    }
    /// <summary>
    /// Starts the Enemy mission through MegaMissionManager, with OnComplete as the end callback.
    /// </summary>
    void StartByChoice()
    {
        MegaMissionManager.megaMission.StartMission(OnComplete,"Enemy");  
        OnStart.Invoke();
    }
    /// <summary>
    /// Example with three customScenes and seqComplete 0: the index goes from 0 to 1, then to 2. At
    /// index 2 the first test fails, seqComp is saved as 1, and from then on Random.Range(0,3)
    /// picks 0, 1 or 2 on every completion.
    /// </summary>
    public void OnComplete()
    {
        OnEnd.Invoke();
        rateUs+=1;
       // Only a jet player has a JetController; a robot player skips this slider reset.
       if(PlayerManager.instance.currentPlayer.GetComponent<JetController>())
        {
            PlayerManager.instance.currentPlayer.GetComponent<JetController>().sld.value=0;
        }
        if(currentScene<customScenes.Length-1 && seqComplete!=1)
        {
            currentScene+=1;
            PlayerPrefs.SetInt("CurrentScene",currentScene);
        }
        else
        {
            if(seqComplete!=1)
            {
                PlayerPrefs.SetInt("seqComp",1);
                seqComplete=PlayerPrefs.GetInt("seqComp");
            }
            currentScene=UnityEngine.Random.Range(0,customScenes.Length);
            PlayerPrefs.SetInt("CurrentScene",currentScene);
        }
        // rateUs was incremented above, so the prompt comes on the 2nd, 4th and later even
        // completions until Rate is saved as 1. Otherwise polling for the objective panel starts
        // after 4 seconds and repeats every 3 seconds.
        if(PlayerPrefs.GetInt("Rate")!=1 && rateUs%2==0)
        {
            Invoke("CheckingRateUS", 0.5f);
        }
        else
        {
            InvokeRepeating("CheckingForObjective", 4, 3);
        }
    }
    /// <summary>
    /// The player's choice here, through OnRateUS or OnLater, is what restarts the objective
    /// polling.
    /// </summary>
    void CheckingRateUS()
    {
        MonoBehaviourSingletonPersistent<SoundManager>.Instance.EffectsSounds(MonoBehaviourSingletonPersistent<SoundManager>.Instance.onComplete);
        UIManager.instance.UIHandler(UIState.rateUS);
    }
    public void OnRateUS()
    {
        Application.OpenURL("market://details?id=com.example.sharkgame");
        // Once Rate is saved as 1, OnComplete never offers the prompt again, in this session or
        // later ones.
        PlayerPrefs.SetInt("Rate",1);
        MonoBehaviourSingletonPersistent<SoundManager>.Instance.StopObjectiveSound();
        LanletraAnalyticsManager.ratePopRateUsClicked();
        InvokeRepeating("CheckingForObjective", 4, 3);
        UIManager.instance.UIHandler(UIState.gamePlay);

    }
    public void OnLater()
    {
        MonoBehaviourSingletonPersistent<SoundManager>.Instance.StopObjectiveSound();
        // This path polls every 2 seconds, not every 3 as the other paths do.
        InvokeRepeating("CheckingForObjective",4,2);
        UIManager.instance.UIHandler(UIState.gamePlay);
        LanletraAnalyticsManager.ratePopLaterClicked();
    }
    public void RateUsClear()
    {

    }
    /// <summary>
    /// Waits for ObjectiveManager's panel to close, then cancels its own repeat so the reward check
    /// runs only once.
    /// </summary>
    void CheckingForObjective()
    {
        if(ObjectiveManager.instance.panel.activeSelf==false)
        {
            CancelInvoke("CheckingForObjective");
            CheckingForVideoReward();
        }    
    }
    /// <summary>
    /// When rewarded placement 6 is ready, the next objective waits for the player's choice on the
    /// video panel; otherwise it starts at once.
    /// </summary>
    void CheckingForVideoReward()
    {
       
        if(ConsoliAds.Instance.IsRewardedVideoAvailable(6))
        {
            IsAvailable();
        }
        else
        {
            StartMission();
        }
    }

    void IsAvailable()
    {
        UIManager.instance.UIHandler(UIState.levelCompleteVideoPanel);
        // Scaled time nearly stops while the panel is shown; OnHealthUp restores it through
        // revivePlayer, and OnCloseHealthUp sets it directly.
        Time.timeScale = 0.00001f;
    }
    
    /// <summary>
    /// Shows rewarded placement 6 if it is loaded, otherwise interstitial 2. In both cases the
    /// revive and the next objective follow right after the show call, with no reward callback in
    /// between.
    /// </summary>
    public void OnHealthUp()
    {
        if(ConsoliAds.Instance.IsRewardedVideoAvailable(6))
        {
            ConsoliAds.Instance.ShowRewardedVideo(6);
            ConsoliAds.Instance.LoadRewarded(6);
            LanletraAnalyticsManager.reviveUsedFromPop();
        }
        else
        {
            ConsoliAds.Instance.ShowInterstitial(2);
            LanletraAnalyticsManager.reviveUsedFromPop();
        }
        revivePlayer();
        StartMission();
    }
    public void OnCloseHealthUp()
    {
        StartMission();
        ConsoliAds.Instance.ShowInterstitial(2);
        Time.timeScale=1;
        UIManager.instance.UIHandler(UIState.gamePlay);
        MonoBehaviourSingletonPersistent<SoundManager>.Instance.EffectsSounds(MonoBehaviourSingletonPersistent<SoundManager>.Instance.buttonSound);
    }
    
    void Update()
    {
    }
    /// <summary>
    /// healthDown, carReach and timeUp all nearly freeze time and open the rewarded-video panel;
    /// any other reason only plays the sound and logs.
    /// </summary>
    public void Fail(LevelFailReason levelFailReason)
    {
        MonoBehaviourSingletonPersistent<SoundManager>.Instance.EffectsSounds(MonoBehaviourSingletonPersistent<SoundManager>.Instance.onComplete);
        levelFail=levelFailReason;
        switch(levelFailReason)
        {
            
            case LevelFailReason.healthDown:
            Time.timeScale = 0.00001f;
            UIManager.instance.UIHandler(UIState.rewardedVideo);
            break;
            case LevelFailReason.carReach:
            Time.timeScale = 0.00001f;
            UIManager.instance.UIHandler(UIState.rewardedVideo);
            break;
            case LevelFailReason.timeUp:
            Time.timeScale = 0.00001f;
            UIManager.instance.UIHandler(UIState.rewardedVideo);

            break;
            default:
            break;

        }
        Debug.Log("Fail");
    }
    public void TurnOffWeaponIcons()
    {
        weaponContr.TurnOff();
    }
    public void TurnOnWeaponIcons()
    {
        weaponContr.TurnOn();
    }
    /// <summary>
    /// Mutes audio through AudioListener.volume and nearly freezes time; OnResume undoes both and
    /// turns the weapon icons back on.
    /// </summary>
    public void OnPause()
    {
        MonoBehaviourSingletonPersistent<SoundManager>.Instance.EffectsSounds(MonoBehaviourSingletonPersistent<SoundManager>.Instance.buttonSound);
        weaponContr.TurnOff();
        AudioListener.volume=0;
        Time.timeScale = 0.00001f;
        MonoBehaviourSingletonPersistent<SoundManager>.Instance.PauseAll();
        UIManager.instance.UIHandler(UIState.pause);
        if(PlayerManager.instance.currentPlayer.GetComponent<JetController>())
        {
            PlayerManager.instance.currentPlayer.GetComponent<JetController>().sld.value=0f;
        }
    }
    public void OnResume()
    {
        MonoBehaviourSingletonPersistent<SoundManager>.Instance.ResumeAll();
        ConsoliAds.Instance.ShowInterstitial(2);
        weaponContr.TurnOn();
        AudioListener.volume=1;
        // cam may be unassigned; when it is set, its AudioListener is enabled again.
        if(cam)
        {
            cam.GetComponent<AudioListener>().enabled=true;
        }
        MonoBehaviourSingletonPersistent<SoundManager>.Instance.EffectsSounds(MonoBehaviourSingletonPersistent<SoundManager>.Instance.buttonSound);
        Time.timeScale=1;
        UIManager.instance.UIHandler(UIState.resume);
    }
    public void OnLevelComple()
    {
        UIManager.instance.UIHandler(UIState.levelComplete);
    }
    public void OnLevelFail()
    {
        Time.timeScale = 0.000001f;
        UIManager.instance.UIHandler(UIState.levelFail);
    }
    public void OnBack()
    {
        // LoadScene takes effect on the next frame, so the sound call after it still runs.
        SceneManager.LoadScene("MainMenu");
        MonoBehaviourSingletonPersistent<SoundManager>.Instance.EffectsSounds(MonoBehaviourSingletonPersistent<SoundManager>.Instance.buttonSound);
    }
    public void OnNextLevel()
    {
    }
    public void OnClose()
    {
        ConsoliAds.Instance.ShowInterstitial(2);
        SceneManager.LoadScene("GamePlay");
    }
    /// <summary>
    /// Picks the controller by component. A player with an Animator is treated as the third-person
    /// character and any other player as the jet; health is refilled to max, the gameplay UI
    /// returns and normal time is restored.
    /// </summary>
    void revivePlayer()
    {
        UIManager.instance.UIHandler(UIState.gamePlay);
        if(PlayerManager.instance.currentPlayer.GetComponent<Animator>())
        {
            PlayerManager.instance.currentPlayer.GetComponent<vThirdPersonController>().currentHealth=
            PlayerManager.instance.currentPlayer.GetComponent<vThirdPersonController>().maxHealth;
        }
        else
        {
            PlayerManager.instance.currentPlayer.GetComponent<JetController>().currentHealh=
            PlayerManager.instance.currentPlayer.GetComponent<JetController>().maxHealth;

        }
        Time.timeScale=1f;
        MonoBehaviourSingletonPersistent<SoundManager>.Instance.EffectsSounds(MonoBehaviourSingletonPersistent<SoundManager>.Instance.buttonSound);
    }
    public void OnWacthVideo()
    {
        // Only a health failure leads to a revive; for carReach or timeUp this button does
        // nothing.
        if(levelFail==LevelFailReason.healthDown)
        {
        if(ConsoliAds.Instance.IsRewardedVideoAvailable(6))
        {
            ConsoliAds.Instance.ShowRewardedVideo(6);
            ConsoliAds.Instance.LoadRewarded(6);
            
        }
        else
        {
            ConsoliAds.Instance.ShowInterstitial(2);
            ConsoliAds.Instance.LoadRewarded(6);
        }
        revivePlayer();
        }
    }
    /// <summary>
    /// Restores normal time before reloading the active scene by build index, because timeScale
    /// outlives the load.
    /// </summary>
    public void Reset()
    {
        Time.timeScale=1;
        ConsoliAds.Instance.ShowInterstitial(2);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    /// <summary>
    /// Removes destroyed entries from the caller's list in place, then keeps the smallest squared
    /// distance, which ranks targets the same as distance without a square root. Ties keep the
    /// earlier entry, and an empty list returns null. Example: targets 3 and 4 units away give 9
    /// and 16, so the first one wins.
    /// </summary>
    public Transform GetClosestEnemy(List<Transform>  enemies,Transform fromThis)
    {
        enemies.RemoveAll(item=>item ==null);
        Transform bestTarget=null;
        float closestDistanceSqr=Mathf.Infinity;
        Vector3 currentPosition=fromThis.position;
        foreach(Transform potentialTarget in enemies)
        {
            
            Vector3 directionToTarget=potentialTarget.position-currentPosition;
            float dSqrtoTarget=directionToTarget.sqrMagnitude;
            if(dSqrtoTarget<closestDistanceSqr)
            {
                closestDistanceSqr=dSqrtoTarget;
                bestTarget=potentialTarget;
            }
        }
        if(bestTarget!=null)
        {
            Debug.Log("best target"+bestTarget.gameObject.name);
        }
        return bestTarget;
    }
    public void TurnOnArrows(bool onOf)
    {
        arrows.SetActive(onOf);
    }
}
