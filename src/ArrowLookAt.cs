/*
 * Turns this object every frame to face the target, which Start activates.
 */
using UnityEngine;

public class ArrowLookAt : MonoBehaviour
{
	public GameObject target;

	public bool showing;

	private void Start()
	{
		target.gameObject.SetActive(true);
	}

	private void Update()
	{
		transform.LookAt(target.transform.position);
	}
}
