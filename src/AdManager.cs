using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Shows the ad network's interstitials, none once ads are removed, and its rewarded videos.
/// </summary>
public class AdManager : MonoBehaviour
{
	public bool IsLoadedRewarded()
	{
		return AdNetwork.s_RewardedLoaded;
	}

	public void ShowInterstitial()
	{
		if (!Game.m_AdsRemoved)
		{
			AdNetwork.ShowInterstitial();
		}
	}

	public void ShowRewardedVideo(UnityAction onShown, UnityAction onCanceled)
	{
		AdNetwork.ShowRewarded(watched =>
		{
			if (watched)
			{
				onShown();
			}
			else
			{
				onCanceled();
			}
		});
	}
}
