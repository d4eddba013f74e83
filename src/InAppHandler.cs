/*
 * Hides the RemoveAds button after ads were removed and forwards purchases by product id to
 * IAPPlugin.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class InAppHandler : MonoBehaviour
{
	private void Start()
	{
		// GetInt returns 0 for a missing key, so the button stays visible until the pref is set to
		// 1.
		if (PlayerPrefs.GetInt("RemoveAds") == 1 && gameObject.name.Contains("RemoveAds"))
		{
			gameObject.SetActive(false);
		}
	}

	public void RemoveAds(string id)
	{
		IAPPlugin.BuyProduct(id);
	}

	private void Update()
	{
	}
}
