// Service stand-in: the ad service, which never has an ad to show.
using System;

/// <summary>
/// It never has an ad, and ad purchases and samplings call back false.
/// </summary>
public static class AdManager
{
	public static bool HasRewardVideo()
	{
		return false;
	}

	public static bool HasPaymentVideo()
	{
		return false;
	}

	public static bool HasSamplingVideo()
	{
		return false;
	}

	public static bool ShowInterstitialBeforeCabin()
	{
		return false;
	}

	public static void ShowRewardVideo()
	{
	}

	public static void PurchaseWithAd(string itemId, Action<bool> callback)
	{
		if (callback != null)
		{
			callback(false);
		}
	}

	public static void SampleWithAd(string itemId, Action<bool> callback)
	{
		if (callback != null)
		{
			callback(false);
		}
	}
}
