using UnityEngine;

public class UIManager : MonoBehaviour
{
    public static UIManager instance;
    // One panel a UIState, in the enum's order; states may share a panel.
    public GameObject[] panels;

    void Awake()
    {
        instance = this;
    }

    public void UIHandler(UIState state)
    {
        GameObject shown = panels[(int)state];
        foreach (GameObject panel in panels)
        {
            panel.SetActive(panel == shown);
        }
    }
}
