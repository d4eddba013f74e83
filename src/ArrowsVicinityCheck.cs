/*
 * Shows or hides this object's first child depending on whether the player's car or robot is
 * nearby, rechecking on a self-restarting coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArrowsVicinityCheck : MonoBehaviour
{
	private GameObject objectToDisable;

	private string tagToFollow = "Player";

	private float distanceToOn = 150f;

	private List<GameObject> toFollow = new List<GameObject>();

	private void Start()
	{
		// Needs at least one child; the car and robot references are read once here and not
		// refreshed.
		objectToDisable = transform.GetChild(0).gameObject;
		toFollow.Add(PlayerManager.instance.car);
		toFollow.Add(PlayerManager.instance.robot);
		StartCoroutine(checkVicinity());
	}

	private void Update()
	{
	}

	/// <summary>
	/// Every 2 seconds, the first child is shown only if the car or the robot is within 150 units.
	/// </summary>
	private IEnumerator checkVicinity()
	{
		bool near = false;
		if (toFollow.Count > 0)
		{
			foreach (GameObject item in toFollow)
			{
				if (Vector3.Distance(item.transform.position, transform.position) < distanceToOn)
				{
					near = true;
					break;
				}
			}
		}
		objectToDisable.SetActive(near);
		yield return new WaitForSeconds(2f);
		// Each pass starts the next one before ending, so the check keeps repeating with a
		// 2-second gap.
		StartCoroutine(checkVicinity());
	}
}
