/*
 * Static wrappers that turn gameplay moments into GameAnalytics events. Purchases become business
 * events, currency gains and spends become resource events, and mission starts and ends become
 * progression events. Everything else becomes a design event whose colon-separated name, for
 * example Objective:2:1:Completed, acts as a hierarchy. No state is kept between calls: the witch
 * methods read the current kill count from RunningGame.state, and TokenPurchase loads a
 * billing-mode text asset on each call.
 */
using UnityEngine;
using System.Collections.Generic;
using GameAnalyticsSDK;
using MiniJSON;
using System;

public class AnalyticsManager : MonoBehaviour
{
	public static void SetFacebookId(string facebookId)
	{
		GameAnalytics.SetFacebookId(facebookId);
	}

	public static void TokenPurchase(string currency, int amount, string id, string receipt)
	{
		Debug.LogError("uh?");

		string signature = string.Empty;
		// The receipt is expected to be a JSON object with Store and Payload keys; when
		// deserialisation yields null, the raw receipt string is sent unchanged and the signature
		// stays empty.
		var res = (Dictionary<string, object>)Json.Deserialize(receipt);
		if(res != null)
		{
			var store = (string)res["Store"];
			var payload = (string)res["Payload"];

			Debug.Log("Receipt from store: " + store);
			Debug.Log("Receipt payload: " + payload);

			// A Google Play payload is itself JSON, holding the purchase data under json and its
			// signature under signature; any other store's payload is forwarded as the receipt
			// with no signature.
			if(store == "GooglePlay")
			{
				var receiptRes = (Dictionary<string, object>)Json.Deserialize(payload);
				receipt = (string)receiptRes["json"];
				signature = (string)receiptRes["signature"];
			}
			else
				receipt = payload;
		}

		// The event variant is chosen from the BillingMode resource text, independently of the
		// receipt's Store field; any text containing GooglePlay selects the variant that carries
		// receipt and signature.
		var billingMode = Resources.Load("BillingMode") as TextAsset;

		bool usingGooglePlay = billingMode.text.Contains("GooglePlay");

		if(usingGooglePlay)
		{
			GameAnalytics.NewBusinessEventGooglePlay(currency, amount, "TokenPack", id, "Shop", receipt, signature);
		}

		else
			GameAnalytics.NewBusinessEvent(currency, amount, "TokenPack", id, "Shop");
	}

	/// <summary>
	/// Sink and Source differ only in flow type: the currency enum's name becomes the currency
	/// string and the resource enum's name becomes the item type.
	/// </summary>
	public static void SinkResource (ResourceType resource, CurrencyType currency, int quantity, string id)
	{
		GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, currency.ToString(), quantity, resource.ToString(), id);
	}

	public static void SourceResource (ResourceType resource, CurrencyType currency, int quantity, string id)
	{
		GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, currency.ToString(), quantity, resource.ToString(), id);
	}

	public static void LogObjectiveStarted (int mission, int objective)
	{
		GameAnalytics.NewDesignEvent(string.Format("Objective:{0}:{1}:Started", mission, objective));
	}

	public static void LogObjectiveComplete (int mission, int objective, int time)
	{
		// The elapsed time is sent as the event's numeric value, converted to float.
		GameAnalytics.NewDesignEvent(string.Format("Objective:{0}:{1}:Completed", mission, objective), (float)time);
	}

	public static void LogObjectiveFailed (int mission, int objective, int time)
	{
		GameAnalytics.NewDesignEvent(string.Format("Objective:{0}:{1}:Failed", mission, objective), (float)time);
	}

	public static void LogMissionStarted (int mission)
	{
		GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Missions", mission.ToString());
	}

	public static void LogMissionComplete (int mission)
	{
		GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Missions", mission.ToString());
	}

	public static void LogMissionFailed (int mission)
	{
		GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "Missions", mission.ToString());
	}

	/// <summary>
	/// Each statistic goes out as its own design event with the value embedded in the name, so a
	/// death at distance 350 yields Death:Distance:350 rather than a numeric value.
	/// </summary>
	public static void LogDeath (DamageType damage, int seconds, int distance, int blood, int kills, int bruteKills)
	{
		GameAnalytics.NewDesignEvent(string.Format("Death:Cause:{0}", damage.ToString()));
		GameAnalytics.NewDesignEvent(string.Format("Death:Distance:{0}", distance));
		GameAnalytics.NewDesignEvent(string.Format("Death:Time:{0}", seconds));
		GameAnalytics.NewDesignEvent(string.Format("Death:Blood:{0}", blood));
		GameAnalytics.NewDesignEvent(string.Format("Death:Kills:{0}", kills));
		GameAnalytics.NewDesignEvent(string.Format("Death:BruteKills:{0}", bruteKills));
	}

	public static void LogInputType(InputType type)
	{
		// The input type is stored as custom dimension 01 rather than sent as an event, so it tags
		// the events that follow.
		GameAnalytics.SetCustomDimension01(type.ToString());
	}

	public static void LogRevive(int level, bool ad, int distance)
	{
		// A revive funded by an ad is logged as free and any other revive as paid, with the
		// distance as the value.
		string reviveType = ad ? "free" : "paid";

		GameAnalytics.NewDesignEvent(string.Format("Revive:{0}", reviveType), (float)distance);
	}

	public static void LogWitchStart()
	{
		var state = RunningGame.state;

		// All three witch events carry the running game's current WitchKills count as their value.
		GameAnalytics.NewDesignEvent("Witch:Started", (float)state.WitchKills);
	}

	public static void LogWitchWon()
	{
		var state = RunningGame.state;

		GameAnalytics.NewDesignEvent("Witch:Completed", (float)state.WitchKills);
	}

	public static void LogWitchFailed()
	{
		var state = RunningGame.state;

		GameAnalytics.NewDesignEvent("Witch:Failed", (float)state.WitchKills);
	}

	public static void LogLike(bool success)
	{
		var result = success ? "Clicked" : "Dismissed";

		GameAnalytics.NewDesignEvent(string.Format("Like:{0}", result));
	}

	public static void LogSample(bool success, string weapon)
	{
		string result = success ? "Clicked" : "Dismissed";

		GameAnalytics.NewDesignEvent(string.Format("Sample:{0}:{1}", result, weapon));
	}

	public static void LogSpecialOffer(bool success, string weapon)
	{
		string result = success ? "Clicked" : "Dismissed";

		GameAnalytics.NewDesignEvent(string.Format("SpecialOffer:{0}:{1}", result, weapon));
	}

	public static void LogBoostUse(string boost)
	{
		GameAnalytics.NewDesignEvent(string.Format("Boost:{0}", boost));
	}

	public static void LogKill(string enemy, string weapon)
	{
		GameAnalytics.NewDesignEvent(string.Format("Kill:{0}:{1}", enemy, weapon));
	}
}
