/*
 * Shows the objective panel with a statement and a heading, then hides it after showTime seconds.
 * Awake publishes the instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveManager : MonoBehaviour
{
    public static ObjectiveManager instance;
    public GameObject panel;
    public Text statementText;
    public Text headingText;
    public float showTime = 4f;

    void Awake()
    {
        instance = this;
    }

    public void StartText(string statement, string heading)
    {
        statementText.text = statement;
        headingText.text = heading;
        panel.SetActive(true);
        // The panel closes by itself after showTime seconds.
        CancelInvoke("ClosePanel");
        Invoke("ClosePanel", showTime);
    }

    void ClosePanel()
    {
        panel.SetActive(false);
    }
}
