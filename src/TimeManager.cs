using UnityEngine;

public class TimeManager : MonoBehaviour
{
    public static TimeManager instance;
    public float time;
    public GameObject timer;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Reset clears TimeScript's timeUp flag through ResetTime. StartTime only sets the time and
    /// shows the timer, and leaves timeUp as it was.
    /// </summary>
    public void Reset(float t)
    {
        time = t;
        timer.GetComponent<TimeScript>().ResetTime(time); 
    }

    public void TurnOff()
    {
        timer.SetActive(false);
    }

    public void StartTime(float t)
    {
        time = t;
        timer.GetComponent<TimeScript>().time = time;
        timer.SetActive(true);
    }
}
