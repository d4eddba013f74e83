using UnityEngine;

public class TutorialCompletionScript : MonoBehaviour
{
    public UnityEngine.Events.UnityEvent OnEnterEvent = new UnityEngine.Events.UnityEvent();
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        // Invokes OnEnterEvent every time a Player-tagged collider enters, not just the first
        // time.
        if(other.gameObject.tag == "Player")
        {
            OnEnterEvent.Invoke();
        }
    }
}
