// Service stand-in: GameAnalytics SDK; each call logs one line with its event.
using UnityEngine;

namespace GameAnalyticsSDK
{
	public enum GAResourceFlowType
	{
		Undefined,
		Source,
		Sink
	}

	public enum GAProgressionStatus
	{
		Undefined,
		Start,
		Complete,
		Fail
	}

	public static class GameAnalytics
	{
		/// <summary>
		/// Events only go to the Unity console here, whereas the GameAnalytics SDK sends them to
		/// its servers.
		/// </summary>
		static void log(string text)
		{
			Debug.Log("GameAnalytics: " + text);
		}

		public static void SetFacebookId(string facebookId)
		{
			log("SetFacebookId " + facebookId);
		}

		public static void SetCustomDimension01(string dimension)
		{
			log("SetCustomDimension01 " + dimension);
		}

		public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
		{
			log("NewBusinessEvent " + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType);
		}

		/// <summary>
		/// The receipt and signature are ignored and not logged.
		/// </summary>
		public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
		{
			log("NewBusinessEventGooglePlay " + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType);
		}

		public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
		{
			log("NewResourceEvent " + flowType + " " + currency + " " + amount + " " + itemType + " " + itemId);
		}

		public static void NewDesignEvent(string eventName)
		{
			log("NewDesignEvent " + eventName);
		}

		public static void NewDesignEvent(string eventName, float eventValue)
		{
			log("NewDesignEvent " + eventName + " " + eventValue);
		}

		public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
		{
			log("NewProgressionEvent " + progressionStatus + " " + progression01 + " " + progression02);
		}
	}
}
