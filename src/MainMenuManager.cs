/*
 * Runs the main menu. It starts the menu music, shows an exit confirmation on Escape or OnExit,
 * and loads the GamePlay scene from OnPlay; Leave quits the app and Stay hides the confirmation
 * again. The button handlers play the shared button sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class MainMenuManager : MonoBehaviour
{
    public GameObject exitPanel;
    public GameObject loadingPanel;
	void Start () 
	{
		MonoBehaviourSingletonPersistent<SoundManager>.Instance.CityBgSound(MonoBehaviourSingletonPersistent<SoundManager>.Instance.mmSound);
	}
  void Update()
  {
      // Escape only opens the panel; pressing it while the panel is open does nothing, and Stay
      // closes it.
      if(!exitPanel.activeSelf)
      {
          if(Input.GetKeyDown(KeyCode.Escape))
        {
            exitPanel.SetActive(true);
        }  
      }

      
  }
    public void OnExit()
    {
        if(!exitPanel.active)
        {
        exitPanel.SetActive(true);
        MonoBehaviourSingletonPersistent<SoundManager>.Instance.EffectsSounds(MonoBehaviourSingletonPersistent<SoundManager>.Instance.buttonSound);
        }
        
    }
    public void OnPlay()
    {
        MonoBehaviourSingletonPersistent<SoundManager>.Instance.EffectsSounds(MonoBehaviourSingletonPersistent<SoundManager>.Instance.buttonSound);
        // LoadScene switches scenes on the next frame, so the loading panel is still activated in
        // this frame.
        SceneManager.LoadScene("GamePlay");
        loadingPanel.SetActive(true);
    }
    public void OnMoreApps()
    {
        Application.OpenURL(string.Empty);   
         MonoBehaviourSingletonPersistent<SoundManager>.Instance.EffectsSounds(MonoBehaviourSingletonPersistent<SoundManager>.Instance.buttonSound);  
    }
    public void RateUs()
    {
       Application.OpenURL(string.Empty);
       MonoBehaviourSingletonPersistent<SoundManager>.Instance.EffectsSounds(MonoBehaviourSingletonPersistent<SoundManager>.Instance.buttonSound); 
    }
    public void Leave()
    {
        // Application.Quit is ignored in the editor, so this only closes a built player.
        Application.Quit();
        MonoBehaviourSingletonPersistent<SoundManager>.Instance.EffectsSounds(MonoBehaviourSingletonPersistent<SoundManager>.Instance.buttonSound);
    }
    public void Stay()
    {
             if(exitPanel.activeSelf)
        {
            exitPanel.SetActive(false);
            MonoBehaviourSingletonPersistent<SoundManager>.Instance.EffectsSounds(MonoBehaviourSingletonPersistent<SoundManager>.Instance.buttonSound);
        }
    }
}
