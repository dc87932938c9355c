/*
 * Starts both ad networks on wake and picks which one plays a rewarded video. Vungle is preferred
 * when it has an ad ready, and the Unity Ads rewardedVideo placement is the fallback. Both paths
 * end in AdEnded, which adds money: Vungle calls it through its ad-ended event, subscribed only
 * while this component is enabled, and Unity Ads calls it through a result callback that rewards
 * only a finished view.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class VideoAdImplementation : MonoBehaviour 
{
	public enum AdPlatform {None,Vungle,UnityAds}

	/// <summary>
	/// Found by FindObjectOfType on first access and then cached; stays null if no such component
	/// is in the scene.
	/// </summary>
	private static VideoAdImplementation instance;
	 
	public static VideoAdImplementation Instance
    {
        get
        {
            if(instance == null)
            {
                instance = FindObjectOfType<VideoAdImplementation>();
            }
            return instance;
        }
    }
		
	void OnEnable()
	{
		Vungle.onAdEndedEvent += AdEnded;
	}
	
	void OnDisable()
	{
		Vungle.onAdEndedEvent -= AdEnded;
	}
	
	void Awake() 
	{
		Vungle.init("VUNGLE_ANDROID_APP_ID", "VUNGLE_IOS_APP_ID");
		
		if(Advertisement.isSupported)
		{
			Advertisement.Initialize ("UNITY_ADS_GAME_ID", false);
		}
		else
		{
			Debug.Log("Platform not supported");
		}		
	}

	public static AdPlatform IsAdReady()
	{	
		if(Vungle.isAdvertAvailable())
		{
			return AdPlatform.Vungle;
		}
		else if(Advertisement.IsReady("rewardedVideo"))
		{		
			return AdPlatform.UnityAds;
		}
		else
		{
			return AdPlatform.None;
		}
	}
    /// <summary>
    /// Does nothing when neither network has an ad ready.
    /// </summary>
    public static void PlayAd()
	{
		AdPlatform platform = IsAdReady();
		
		if(platform == AdPlatform.UnityAds)
		{			
			Advertisement.Show("rewardedVideo", new ShowOptions
			{
				resultCallback = result =>
				{
					HandleShowResult(result);
				}
			});
		}
		else if(platform == AdPlatform.Vungle)
		{
			Vungle.playAd(true, string.Empty, 6);
		}	
	}
		
	public static void AdEnded()
	{
		MoneyManager.AddMoney(UpdateManager.Instance.rlPatch.adValues);
	}
	
	static void HandleShowResult (ShowResult result)
	{	
		switch (result)
		{
			case ShowResult.Finished:
				Debug.Log ("The ad was successfully shown.");
				AdEnded();
				break;
			case ShowResult.Skipped:
				Debug.LogWarning ("The ad was skipped before reaching the end.");
				break;
			case ShowResult.Failed:
				Debug.LogError ("The ad failed to be shown.");
				break;
		}
	}
}
