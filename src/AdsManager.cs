/*
 * Shows banner and interstitial ads through the Unity ads service, with pause, fail and exit all
 * leading to the same interstitial.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour {

	static AdsManager instance;

	public static AdsManager Instance
	{
		get
		{
			// Searched again once the cached one is destroyed, as after a scene load.
			if (instance == null)
			{
				instance = FindObjectOfType<AdsManager>();
			}
			return instance;
		}
	}

	public void showBanner()
	{
		Advertisement.Banner.Show("banner");
	}

	// An interstitial video, only when the service has one ready.
	public void ShowInterstitial()
	{
		if (Advertisement.IsReady())
		{
			Advertisement.Show("video");
		}
	}

	public void PauseComplete()
	{
		ShowInterstitial();
	}

	public void Fail()
	{
		ShowInterstitial();
	}

	public void Exit()
	{
		ShowInterstitial();
	}
}
