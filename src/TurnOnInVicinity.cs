/*
 * Turns the first child of this object on while the player's car or robot is within distanceToOn,
 * and off otherwise, checking every two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TurnOnInVicinity : MonoBehaviour {

    private GameObject objectToDisable;
    private string tagToFollow = "Player";
    private List<GameObject> toFollow = new List<GameObject>();
    public float distanceToOn = 50;

	
	void Start ()
    {
        // Needs at least one child and PlayerManager to have its car and robot ready by Start.
        objectToDisable = transform.GetChild(0).gameObject;
        toFollow.Add(PlayerManager.instance.car);
        toFollow.Add(PlayerManager.instance.robot);
        StartCoroutine(checkVicinity());
	}

    void Update ()
    {
		
	}

    IEnumerator checkVicinity()
    {
        // Set once a check, so it is not toggled off and on while a followed object stays close.
        bool near = false;
        if (toFollow.Count > 0)
        {
            foreach (GameObject g in toFollow)
            {
                if (Vector3.Distance(g.transform.position, transform.position) < distanceToOn)
                {
                    near = true;
                    break;
                }
            }
        }
        objectToDisable.SetActive(near);
        yield return new WaitForSeconds(2);
        // Instead of looping, each pass starts a fresh coroutine after the two second wait.
        StartCoroutine(checkVicinity());
    }
}
