using UnityEngine;
using UnityEngine.Events;

public class ObjectManager : MonoBehaviour
{
    UnityAction onDisabled;

    public void TakeDel(UnityAction del)
    {
        onDisabled = del;
    }

    void OnDisable()
    {
        // Called once, when the object is next disabled.
        if (onDisabled != null)
        {
            UnityAction del = onDisabled;
            onDisabled = null;
            del();
        }
    }
}
