using UnityEngine;

/// <summary>
/// Marks a spawn point as holding one spawned object.
/// </summary>
public class SpawnPointInfo : MonoBehaviour
{
    public GameObject spawned;
    public bool hasValue;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Spawned(GameObject obj)
    {
        // The first object wins: while hasValue is set, later calls keep it until DoneCondition
        // frees the point.
        if (!hasValue)
        {
            hasValue = true;
            spawned = obj;
        }
        
    }

    public void DoneCondition()
    {
        spawned = null;
        hasValue = false;
    }
}
