/*
 * Awake publishes the latest instance as the static Instance.
 */
using UnityEngine;

public class MonoBehaviourSingleton<T> : MonoBehaviour where T : Component
{
    public static T Instance { get; private set; }

    protected void Awake()
    {
        Instance = this as T;
    }
}
