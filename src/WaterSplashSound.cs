using UnityEngine;

public class WaterSplashSound : MonoBehaviour
{
    void Start()
    {
		//Used this onbject for water splash sound only when player jets collide with the water
    }

    void Update()
    {

    }

    /// <summary>
    /// Plays on leaving the trigger, not on entering, and only for a Player-tagged object with a
    /// JetController.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player" && other.gameObject.GetComponent<JetController>())
        {
            SoundManager.Instance.EffectsSounds(SoundManager.Instance.waterSplashSound);
        }     
    }
}
