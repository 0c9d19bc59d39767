/*
 * Listens to FuseSDK ad events while this object exists: Start subscribes three handlers and
 * OnDestroy removes the same three. A completed rewarded ad records the time and adds 5000 coins.
 * Closing an ad records the time and loads CareerMenu. An availability response either raises
 * AdAvailable or prints the error.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MyFuse : MonoBehaviour
{
	public static string AndroidNormal = "YOUR_ANDROID_NORMAL_ZONE_ID";
	public static string AndroidRewarded = "YOUR_ANDROID_REWARDED_ZONE_ID";
	public static string iOSNormal = "YOUR_IOS_NORMAL_ZONE_ID";
	public static string iOSRewarded = "YOUR_IOS_REWARDED_ZONE_ID";
	
	// Use this for initialization
	void Start ()
	{
		CustomConsole.instance.Log("MyFuse Start");
		FuseSDK.AdAvailabilityResponse += FuseSDK_AdAvailabilityResponse;
		FuseSDK.AdWillClose += FuseSDK_AdWillClose;
		FuseSDK.RewardedAdCompletedWithObject += FuseSDK_RewardedAdCompletedWithObject;
	}
	
	private void OnDestroy()
	{
		CustomConsole.instance.Log("MyFuse OnDestroy");
		// The events are static, so a handler left subscribed would still run after this object is
		// destroyed.
		FuseSDK.AdAvailabilityResponse -= FuseSDK_AdAvailabilityResponse;
		FuseSDK.AdWillClose -= FuseSDK_AdWillClose;
		FuseSDK.RewardedAdCompletedWithObject -= FuseSDK_RewardedAdCompletedWithObject;
	}

	private void FuseSDK_RewardedAdCompletedWithObject(FuseMisc.RewardedInfo obj)
	{
		GameManager.instance.lastRewardedAdWatched = Time.time;
		PlayerPrefsManager.AddInt(PlayerPrefsManager.Coins, 5000);
	}

	void FuseSDK_AdWillClose()
	{
		GameManager.instance.lastAdWatched = Time.time;
		SceneManager.LoadScene("CareerMenu");
	}

	void FuseSDK_AdAvailabilityResponse (bool adAvailable, FuseMisc.FuseError error)
	{
		if (adAvailable) 
		{
			EventsManager.TriggerEvent("AdAvailable");
		} 
		else 
		{
			print(error.ToString());
		}
	}
}
