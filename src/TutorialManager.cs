/*
 * Runs tutorials in array order: StartTutorialSeq starts the first, and each completion starts the
 * next. After the last, it stores 1 under "Tu" and tells LocalGameManager.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public static TutorialManager instance;
    public MiniTutorial[] tutorials;
    public int currentTutorial;

    void Awake()
    {
        instance = this;
    }

    public void StartTutorialSeq()
    {
        currentTutorial = 0;
        tutorials[currentTutorial].StartTutorail();
    }

    public void CurrentTutorialCompleted()
    {
        currentTutorial += 1;
        // With three steps, the third completion raises the index to 3, which ends the sequence.
        if (currentTutorial < tutorials.Length)
        {
            tutorials[currentTutorial].StartTutorail();
        }
        else
        {
            PlayerPrefs.SetInt("Tu", 1);
            LocalGameManager.instance.TutorialComplete();
        }
    }
}
