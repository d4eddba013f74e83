using UnityEngine;

public class MonoBehaviourSingletonPersistent<T> : MonoBehaviour where T : Component
{
    public static T Instance { get; private set; }

    protected void Awake()
    {
        // The first instance is kept across scene loads; a later copy destroys itself.
        if (Instance == null)
        {
            Instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
