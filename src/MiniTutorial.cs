/*
 * Runs one tutorial step. StartTutorail shows the message, the target image and the onOff objects,
 * then a coroutine waits for condition to become true, which ActionToComplete or the Y key set
 * while the step is active. After an optional two-second pause the coroutine hides everything and
 * tells TutorialManager the step is done. TurnOff hides the step without sending that report.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class MiniTutorial : MonoBehaviour
{
   public string tutorialName;
   /// <summary>
   /// Static, so it holds the name from whichever instance ran Start last.
   /// </summary>
   public static string tutoNam;
   public bool condition;
   public bool isActive;
   public Text disText;
   [TextArea]
   public string messageToDisplay;
   public Image target;
   public GameObject transformerButton;
   public List<GameObject> onOff;
    // Start is called before the first frame update
    void Start()
    {
        if(tutorialName!=null)
        {
            tutoNam = tutorialName;
        }
        else
        {
            Debug.Log("Please define the name");
        }
    }

    // Update is called once per frame
    void Update()
    {
        
        // The Y key triggers the same completion as ActionToComplete, but only while the step is
        // active.
        if(Input.GetKeyDown("y") && isActive  )
        {
            ActionToComplete();
        }
    }
    public void StartTutorail()
    {
        disText.gameObject.SetActive(true);
        disText.text = messageToDisplay;
        isActive = true;
        if(target && isActive){target.gameObject.SetActive(true);}
        foreach (var item in onOff)
        {
            item.SetActive(true);
        }
        
        StartCoroutine(WaitForActionToComplete());
    }
    public void TurnOff()
    {
        condition = false;
        isActive = false;
        disText.text = null;
        disText.gameObject.SetActive(false);
        foreach (var item in onOff)
        {
            item.SetActive(false);
        }
    }
    IEnumerator WaitForActionToComplete()
    {
        yield return new WaitUntil(()=>this.condition);
        Debug.Log("Tutorial Name"+tutorialName);
        // Steps other than Transformer stay on screen for two more seconds of scaled time after
        // completion; the Transformer step closes at once.
        if(this.isActive && tutorialName!="Transformer")
        {
            yield return new WaitForSeconds(2);
        }
        this.condition = false;
        isActive = false;
        disText.text = null;
        disText.gameObject.SetActive(false);
        foreach (var item in onOff)
        {
            item.SetActive(false);
        }
        // Reports the finished step to TutorialManager, after all of this step's objects are
        // hidden.
        TutorialManager.instance.CurrentTutorialCompleted();
    }
    public void StartInitiation()
    {
        StartTutorail();
    }
    public void OnComplete()
    {
        
    }
    public void ActionToComplete()
    {
        // Ignored while the step is inactive, so a call before StartTutorail cannot complete the
        // step in advance.
        if(isActive)
        {
            condition = true;
        
        }
        if(isActive && tutorialName=="Transformer")
        {
            Debug.Log("ButtonPushed");
        }
        else
        {
            return;
        }
    }
}
