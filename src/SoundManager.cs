/*
 * Keeps one persistent sound manager with three audio sources: ambient city music, mission
 * background music and one-shot effects. Other scripts pass it one of its clips; background
 * methods replace and restart a clip, effects overlap through PlayOneShot, and the pause and
 * resume pair acts on all three sources.
 */
using UnityEngine;

public class SoundManager : MonoBehaviourSingletonPersistent<SoundManager>
{
    public AudioSource bgAmbientCity;
    public AudioSource bgMission;
    public AudioSource effects;
    public AudioClip citybg;
    public AudioClip chaseChase;
    public AudioClip enemyShooting;
    public AudioClip civilianDeath;
    public AudioClip surrender;
    public AudioClip onComplete;
    public AudioClip buttonSound;
    public AudioClip mmSound;
    public AudioClip jumpSound;
    public AudioClip powerUp;
    public AudioClip waterSplashSound;
    public AudioClip[] arrayEffectObjectiveStart;

    public AudioClip[] maleDeathSounds;
    public AudioClip[] femaleDeathSounds;

    public AudioClip missionStart;
    public AudioClip enemyFireSound;
    public AudioClip truckBlastSound;
    public AudioClip truckFiring;
    public AudioClip battleShipBlastSound;
    public AudioClip battleShipFiring;
    public AudioClip antiAirCraftSound;
    public AudioClip antiAircraftFiring;
    public OziSelectorGameManager gameManager;


    /// <summary>
    /// Hides the base Awake but calls it, so the singleton setup in the base class still runs.
    /// </summary>
    private new void Awake()
    {
        base.Awake();
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void CityBgSound(AudioClip clip)
    {
        bgAmbientCity.clip = clip;
        bgAmbientCity.Play();
    }

    /// <summary>
    /// Stopping first makes the new clip start from its beginning even if the same clip was
    /// playing.
    /// </summary>
    public void MisssionBgSound(AudioClip clip)
    {
        Debug.Log("Here");
        
        bgMission.Stop();
        bgMission.clip = clip;
        bgMission.Play();
    }

    public void playMaleDeathSound()
    {
        effects.PlayOneShot(maleDeathSounds[Random.Range(0, maleDeathSounds.Length)]);
    }

    public void playFemaleDeathSound()
    {
        effects.PlayOneShot(femaleDeathSounds[Random.Range(0, femaleDeathSounds.Length)]);
    }

    /// <summary>
    /// PlayOneShot lets several effects overlap on the one effects source.
    /// </summary>
    public void EffectsSounds(AudioClip clip)
    {
        effects.PlayOneShot(clip);
    }

    /// <summary>
    /// Stops effects and mission music but leaves the ambient city source running.
    /// </summary>
    public void StopObjectiveSound()
    {
        effects.Stop();
        bgMission.Stop();
    }

    /// <summary>
    /// Pauses all three sources together; ResumeAll is meant to follow it.
    /// </summary>
    public void PauseAll()
    {
        bgAmbientCity.Pause();
        bgMission.Pause();
        effects.Pause();
    }

    public void ResumeAll()
    {
        bgAmbientCity.Play();
        bgMission.UnPause();
        effects.Play();
    }

}
