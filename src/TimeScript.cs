/*
 * Counts the on-screen timer down each frame and fails the level once when it reaches zero;
 * ResetTime sets a new time and clears the time-up latch.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeScript : MonoBehaviour
{
    public static TimeScript instance;
    public Text timerText;
    public float startTime;
    public float time;
    bool timeUp;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    public void ResetTime(float t)
    {
        time = t;
        timeUp = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!timeUp)
        {
            //start counting down
            time -= Time.deltaTime;

            // Whole seconds are split without padding: 125.7 gives 125, shown as "2:5".
            string minutes = ((int)time / 60).ToString();
            string seconds = ((int)time % 60).ToString("d");

            timerText.text = minutes + ":" + seconds;

            // timeUp latches after the first failure, so Fail is called once per countdown.
            if (!timeUp && time <= 0)
            {
                timeUp = true;
                LocalGameManager.instance.Fail(LevelFailReason.timeUp);
            }
        }
    }
}
