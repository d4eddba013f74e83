/*
 * Holds a private UnityAction that StartTutorail subscribes JoyStickTutorial to. Start adds and
 * then removes the same handler, so the delegate ends up as it began.
 */
using UnityEngine;
using UnityEngine.Events;



public class MasterMiniTutorail : MonoBehaviour
{
    UnityAction act;

    void Start()
    {
        act += JoyStickTutorial;
        act -= JoyStickTutorial;
    }

   
    void Update()
    {
        
    }

    public void StartTutorail()
    {
        act += JoyStickTutorial;
        Debug.Log("Event Started");
    }

    public void EndTutorail()
    {
    }
    public void JoyStickTutorial()
    {
        Debug.Log("Function Called");
    }
  
}
