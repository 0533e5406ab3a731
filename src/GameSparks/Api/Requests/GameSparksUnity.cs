/*
 * Holds the scene component that installs the platform layer and, in preview builds, draws a small
 * on-screen label. It also defines the typed requests this game sends to the backend. Each request
 * fixes its request type and event or leaderboard key when constructed, and collects named
 * attributes through chained setters. BuildResponse wraps the raw reply in the matching typed
 * response. The leaderboard responses turn the "data", "first" and "last" lists into entries that
 * expose the collected-blood score.
 */
using UnityEngine;
using GameSparks.Core;
using GameSparks.Platforms;
using GameSparks.Api;
using GameSparks.Api.Messages;


using System.Collections.Generic;
/// <summary>
/// Attached to a scene object. It adds the platform component at startup and then only paints the
/// preview label.
/// </summary>
public class GameSparksUnity : MonoBehaviour
{
    /// <summary>
    /// Public, so Unity serializes it and it can be assigned in the Inspector. Nothing in this
    /// class reads it.
    /// </summary>
    public GameSparksSettings settings;

    void Start()
    {
		// The DefaultPlatform is added to this same GameObject, so it lives and is destroyed with
		// it.
		gameObject.AddComponent<DefaultPlatform>();
    }
	
    /// <summary>
    /// Unity can call OnGUI several times per frame, for layout and for repaint events, so this
    /// stays a cheap static flag check plus layout calls.
    /// </summary>
    void OnGUI()
    {
        // This is a static flag, so the label follows the build setting and not the settings
        // instance held above.
        if (GameSparksSettings.PreviewBuild)
        {
            // The area covers the whole screen. The flexible space below pushes the row to the
            // bottom edge, giving a bottom-left label.
            GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
            GUILayout.BeginVertical();
            GUILayout.FlexibleSpace();

            GUILayout.BeginHorizontal();
            // The label is inset 10 pixels from the left edge and drawn in a fixed 200 by 25 box.
            GUILayout.Space(10);
            GUILayout.Label("GameSparks Preview mode",
                            GUILayout.Width(200), GUILayout.Height(25));
            GUILayout.EndHorizontal();

            GUILayout.EndVertical();
            GUILayout.EndArea();
        }
    }


}

/////////////////////////////////////////////////////
// API-CLASSES       ////////////////////////////////
/////////////////////////////////////////////////////

namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	using GameSparks.Api.Messages;

	/// <summary>
	/// Sends the NotifyPlayer event as a plain LogEventRequest. Every field goes as a string, so
	/// time and distance must be formatted by the caller, unlike the numeric fields of postResults.
	/// </summary>
	public class LogEventRequest_NotifyPlayer : GSTypedRequest<LogEventRequest_NotifyPlayer, LogEventResponse>
	{
		public LogEventRequest_NotifyPlayer() : base("LogEventRequest")
		{
			// The eventKey selects which server event handles this request. Every setter below
			// only adds attributes next to it.
			request.AddString("eventKey", "NotifyPlayer");
		}
		/// <summary>
		/// Called with the raw server reply to produce the typed LogEventResponse handed to
		/// callers.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response);
		}

		/// <summary>
		/// Each setter writes one named attribute and returns this, so calls chain, e.g. new
		/// LogEventRequest_NotifyPlayer().Set_targetPlayer(id).Set_title(t).
		/// </summary>
		public LogEventRequest_NotifyPlayer Set_targetPlayer( string value )
		{
			request.AddString("targetPlayer", value);
			return this;
		}
		public LogEventRequest_NotifyPlayer Set_notificationType( string value )
		{
			request.AddString("notificationType", value);
			return this;
		}
		public LogEventRequest_NotifyPlayer Set_title( string value )
		{
			request.AddString("title", value);
			return this;
		}
		public LogEventRequest_NotifyPlayer Set_message( string value )
		{
			request.AddString("message", value);
			return this;
		}
		public LogEventRequest_NotifyPlayer Set_description( string value )
		{
			request.AddString("description", value);
			return this;
		}
		public LogEventRequest_NotifyPlayer Set_time( string value )
		{
			request.AddString("time", value);
			return this;
		}
		public LogEventRequest_NotifyPlayer Set_distance( string value )
		{
			request.AddString("distance", value);
			return this;
		}
	}


	/// <summary>
	/// The challenge form of NotifyPlayer. It adds challengeInstanceId and a subtitle field, and
	/// has no description field.
	/// </summary>
	public class LogChallengeEventRequest_NotifyPlayer : GSTypedRequest<LogChallengeEventRequest_NotifyPlayer, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_NotifyPlayer() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "NotifyPlayer");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response);
		}
		
		/// <summary>
		/// Names the challenge instance the event is logged against.
		/// </summary>
		public LogChallengeEventRequest_NotifyPlayer SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}


		public LogChallengeEventRequest_NotifyPlayer Set_targetPlayer( string value )
		{
			request.AddString("targetPlayer", value);
			return this;
		}
		public LogChallengeEventRequest_NotifyPlayer Set_time( string value )
		{
			request.AddString("time", value);
			return this;
		}
		public LogChallengeEventRequest_NotifyPlayer Set_distance( string value )
		{
			request.AddString("distance", value);
			return this;
		}
		public LogChallengeEventRequest_NotifyPlayer Set_notificationType( string value )
		{
			request.AddString("notificationType", value);
			return this;
		}
		public LogChallengeEventRequest_NotifyPlayer Set_message( string value )
		{
			request.AddString("message", value);
			return this;
		}
		public LogChallengeEventRequest_NotifyPlayer Set_title( string value )
		{
			request.AddString("title", value);
			return this;
		}
		public LogChallengeEventRequest_NotifyPlayer Set_subtitle( string value )
		{
			request.AddString("subtitle", value);
			return this;
		}
	}


	/// <summary>
	/// Reports a finished run with numeric fields. For example, Set_distance(1200).Set_time(95)
	/// adds distance 1200 and time 95 next to eventKey postResults.
	/// </summary>
	public class LogEventRequest_postResults : GSTypedRequest<LogEventRequest_postResults, LogEventResponse>
	{
		public LogEventRequest_postResults() : base("LogEventRequest")
		{
			request.AddString("eventKey", "postResults");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response);
		}

		public LogEventRequest_postResults Set_distance( long value )
		{
			request.AddNumber("distance", value);
			return this;
		}
		public LogEventRequest_postResults Set_time( long value )
		{
			request.AddNumber("time", value);
			return this;
		}
		public LogEventRequest_postResults Set_enemiesKilled( long value )
		{
			request.AddNumber("enemiesKilled", value);
			return this;
		}
		public LogEventRequest_postResults Set_bloodCollected( long value )
		{
			request.AddNumber("bloodCollected", value);
			return this;
		}
		public LogEventRequest_postResults Set_day( long value )
		{
			request.AddNumber("day", value);
			return this;
		}
		public LogEventRequest_postResults Set_mission( long value )
		{
			request.AddNumber("mission", value);
			return this;
		}
		public LogEventRequest_postResults Set_bruteEnemiesKilled( long value )
		{
			request.AddNumber("bruteEnemiesKilled", value);
			return this;
		}
	}


	/// <summary>
	/// Same run fields as LogEventRequest_postResults, sent as a challenge event and carrying the
	/// challenge instance id.
	/// </summary>
	public class LogChallengeEventRequest_postResults : GSTypedRequest<LogChallengeEventRequest_postResults, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_postResults() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "postResults");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response);
		}
		
		public LogChallengeEventRequest_postResults SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}


		public LogChallengeEventRequest_postResults Set_distance( long value )
		{
			request.AddNumber("distance", value);
			return this;
		}
		public LogChallengeEventRequest_postResults Set_time( long value )
		{
			request.AddNumber("time", value);
			return this;
		}
		public LogChallengeEventRequest_postResults Set_enemiesKilled( long value )
		{
			request.AddNumber("enemiesKilled", value);
			return this;
		}
		public LogChallengeEventRequest_postResults Set_bloodCollected( long value )
		{
			request.AddNumber("bloodCollected", value);
			return this;
		}
		public LogChallengeEventRequest_postResults Set_day( long value )
		{
			request.AddNumber("day", value);
			return this;
		}
		public LogChallengeEventRequest_postResults Set_mission( long value )
		{
			request.AddNumber("mission", value);
			return this;
		}
		public LogChallengeEventRequest_postResults Set_bruteEnemiesKilled( long value )
		{
			request.AddNumber("bruteEnemiesKilled", value);
			return this;
		}
	}


	/// <summary>
	/// Asks for player data under eventKey requestPlayerData. The caller passes four numeric
	/// version fields: items, missions, gameplay and settings.
	/// </summary>
	public class LogEventRequest_requestPlayerData : GSTypedRequest<LogEventRequest_requestPlayerData, LogEventResponse>
	{
		public LogEventRequest_requestPlayerData() : base("LogEventRequest")
		{
			request.AddString("eventKey", "requestPlayerData");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response);
		}

		public LogEventRequest_requestPlayerData Set_itemsVersion( long value )
		{
			request.AddNumber("itemsVersion", value);
			return this;
		}
		public LogEventRequest_requestPlayerData Set_missionsVersion( long value )
		{
			request.AddNumber("missionsVersion", value);
			return this;
		}
		public LogEventRequest_requestPlayerData Set_gameplayVersion( long value )
		{
			request.AddNumber("gameplayVersion", value);
			return this;
		}
		public LogEventRequest_requestPlayerData Set_settingsVersion( long value )
		{
			request.AddNumber("settingsVersion", value);
			return this;
		}
	}


	/// <summary>
	/// Challenge form of requestPlayerData, with the same four version fields plus the challenge
	/// instance id.
	/// </summary>
	public class LogChallengeEventRequest_requestPlayerData : GSTypedRequest<LogChallengeEventRequest_requestPlayerData, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_requestPlayerData() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "requestPlayerData");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response);
		}
		
		public LogChallengeEventRequest_requestPlayerData SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}


		public LogChallengeEventRequest_requestPlayerData Set_itemsVersion( long value )
		{
			request.AddNumber("itemsVersion", value);
			return this;
		}
		public LogChallengeEventRequest_requestPlayerData Set_missionsVersion( long value )
		{
			request.AddNumber("missionsVersion", value);
			return this;
		}
		public LogChallengeEventRequest_requestPlayerData Set_gameplayVersion( long value )
		{
			request.AddNumber("gameplayVersion", value);
			return this;
		}
		public LogChallengeEventRequest_requestPlayerData Set_settingsVersion( long value )
		{
			request.AddNumber("settingsVersion", value);
			return this;
		}
	}


	/// <summary>
	/// Carries only the resetPlayerData event key, with no other attributes.
	/// </summary>
	public class LogEventRequest_resetPlayerData : GSTypedRequest<LogEventRequest_resetPlayerData, LogEventResponse>
	{
		public LogEventRequest_resetPlayerData() : base("LogEventRequest")
		{
			request.AddString("eventKey", "resetPlayerData");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response);
		}
	}


	/// <summary>
	/// Challenge form of resetPlayerData, whose only extra attribute is the challenge instance id.
	/// </summary>
	public class LogChallengeEventRequest_resetPlayerData : GSTypedRequest<LogChallengeEventRequest_resetPlayerData, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_resetPlayerData() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "resetPlayerData");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response);
		}
		
		public LogChallengeEventRequest_resetPlayerData SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}


	/// <summary>
	/// Sends eventKey updateIntProperties with two GSData objects, paths and values, plus numeric
	/// blood and tokens fields.
	/// </summary>
	public class LogEventRequest_updateIntProperties : GSTypedRequest<LogEventRequest_updateIntProperties, LogEventResponse>
	{
		public LogEventRequest_updateIntProperties() : base("LogEventRequest")
		{
			request.AddString("eventKey", "updateIntProperties");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response);
		}

		/// <summary>
		/// The object is added as a nested attribute under "paths", keeping its own keys.
		/// </summary>
		public LogEventRequest_updateIntProperties Set_paths( GSData value )
		{
			request.AddObject("paths", value);
			return this;
		}
		public LogEventRequest_updateIntProperties Set_values( GSData value )
		{
			request.AddObject("values", value);
			return this;
		}
		public LogEventRequest_updateIntProperties Set_blood( long value )
		{
			request.AddNumber("blood", value);
			return this;
		}
		public LogEventRequest_updateIntProperties Set_tokens( long value )
		{
			request.AddNumber("tokens", value);
			return this;
		}
	}


	/// <summary>
	/// Same paths and values objects as updateIntProperties, but the numeric fields are named
	/// bloodOffset and tokenOffset.
	/// </summary>
	public class LogEventRequest_updateProperties : GSTypedRequest<LogEventRequest_updateProperties, LogEventResponse>
	{
		public LogEventRequest_updateProperties() : base("LogEventRequest")
		{
			request.AddString("eventKey", "updateProperties");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response);
		}

		public LogEventRequest_updateProperties Set_paths( GSData value )
		{
			request.AddObject("paths", value);
			return this;
		}
		public LogEventRequest_updateProperties Set_values( GSData value )
		{
			request.AddObject("values", value);
			return this;
		}
		public LogEventRequest_updateProperties Set_bloodOffset( long value )
		{
			request.AddNumber("bloodOffset", value);
			return this;
		}
		public LogEventRequest_updateProperties Set_tokenOffset( long value )
		{
			request.AddNumber("tokenOffset", value);
			return this;
		}
	}


	/// <summary>
	///see <see cref = "GameSparks.Api.Responses.LeaderboardDataResponse_bloodCollectedAllTime" />
	/// </summary>
	public class LeaderboardDataRequest_bloodCollectedAllTime : GSTypedRequest<LeaderboardDataRequest_bloodCollectedAllTime, LeaderboardDataResponse_bloodCollectedAllTime>
	{
		/// <summary>
		/// Reads the leaderboard whose short code is fixed to bloodCollectedAllTime. The setters
		/// only narrow or page the query.
		/// </summary>
		public LeaderboardDataRequest_bloodCollectedAllTime() : base("LeaderboardDataRequest")
		{
			request.AddString("leaderboardShortCode", "bloodCollectedAllTime");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// Returns the subclass so callers get entries with a typed bloodCollected value
			// instead of generic leaderboard rows.
			return new LeaderboardDataResponse_bloodCollectedAllTime(response);
		}

		public LeaderboardDataRequest_bloodCollectedAllTime SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		/// <summary>
		/// entryCount and offset page through the board, e.g. offset 20 with entryCount 10 asks for
		/// the block that starts 20 entries in.
		/// </summary>
		public LeaderboardDataRequest_bloodCollectedAllTime SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		public LeaderboardDataRequest_bloodCollectedAllTime SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		/// <summary>
		/// includeFirst and includeLast ask for the top and bottom entries, read back through
		/// First_bloodCollectedAllTime and Last_bloodCollectedAllTime.
		/// </summary>
		public LeaderboardDataRequest_bloodCollectedAllTime SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		public LeaderboardDataRequest_bloodCollectedAllTime SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		public LeaderboardDataRequest_bloodCollectedAllTime SetOffset(long offset)
		{
			request.AddNumber("offset", offset);
			return this;
		}
		/// <summary>
		/// Sent as a boolean attribute named social.
		/// </summary>
		public LeaderboardDataRequest_bloodCollectedAllTime SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		public LeaderboardDataRequest_bloodCollectedAllTime SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		public LeaderboardDataRequest_bloodCollectedAllTime SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}


	/// <summary>
	///see <see cref = "GameSparks.Api.Responses.AroundMeLeaderboardResponse_bloodCollectedAllTime" />
	/// </summary>
	public class AroundMeLeaderboardRequest_bloodCollectedAllTime : GSTypedRequest<AroundMeLeaderboardRequest_bloodCollectedAllTime, AroundMeLeaderboardResponse_bloodCollectedAllTime>
	{
		/// <summary>
		/// Queries the same bloodCollectedAllTime board through AroundMeLeaderboardRequest, with
		/// the same filter setters but no offset or challenge instance id.
		/// </summary>
		public AroundMeLeaderboardRequest_bloodCollectedAllTime() : base("AroundMeLeaderboardRequest")
		{
			request.AddString("leaderboardShortCode", "bloodCollectedAllTime");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new AroundMeLeaderboardResponse_bloodCollectedAllTime(response);
		}

		/// <summary>
		/// Each setter adds one attribute and returns this for chaining, as in the leaderboard
		/// request above.
		/// </summary>
		public AroundMeLeaderboardRequest_bloodCollectedAllTime SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		public AroundMeLeaderboardRequest_bloodCollectedAllTime SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		public AroundMeLeaderboardRequest_bloodCollectedAllTime SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		public AroundMeLeaderboardRequest_bloodCollectedAllTime SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		public AroundMeLeaderboardRequest_bloodCollectedAllTime SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		public AroundMeLeaderboardRequest_bloodCollectedAllTime SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		public AroundMeLeaderboardRequest_bloodCollectedAllTime SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}

}

namespace GameSparks.Api.Responses
{
	using System.Linq;
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	using GameSparks.Api.Messages;

	// LeaderboardData specific class
	public class _LeaderboardEntry_bloodCollectedAllTime : LeaderboardDataResponse._LeaderboardData
	{
		/// <summary>
		/// Wraps one leaderboard row. The base class keeps the row data that the property below
		/// reads.
		/// </summary>
		public _LeaderboardEntry_bloodCollectedAllTime(GSData data) : base(data){}
		/// <summary>
		/// Nullable, so a row without a bloodCollected value reads as null instead of zero.
		/// </summary>
		public long? bloodCollected{
			get{return response.GetNumber("bloodCollected");}
		}

	}


	/// <summary>
	///see <see cref= "GameSparks.Api.Requests.LeaderboardDataRequest_bloodCollectedAllTime" />
	/// </summary>
	public class LeaderboardDataResponse_bloodCollectedAllTime : LeaderboardDataResponse
	{
		/// <summary>
		/// Adds typed views over the entry lists of a leaderboard reply.
		/// </summary>
		public LeaderboardDataResponse_bloodCollectedAllTime(GSData data) : base(data){}
	
		/// <summary>
		/// Each read builds a new enumerable over the "data" list. The Cast to object matches the
		/// element type the enumerable takes, and the lambda wraps each row as it is enumerated.
		/// </summary>
		public GSEnumerable<_LeaderboardEntry_bloodCollectedAllTime> Data_bloodCollectedAllTime{
			get{return new GSEnumerable<_LeaderboardEntry_bloodCollectedAllTime>(response.GetGSDataList("data").Cast<object>().ToList(),
				data => {return new _LeaderboardEntry_bloodCollectedAllTime(data);});}
		}
		/// <summary>
		/// Same wrapping over the "first" list.
		/// </summary>
		public GSEnumerable<_LeaderboardEntry_bloodCollectedAllTime> First_bloodCollectedAllTime{
			get{return new GSEnumerable<_LeaderboardEntry_bloodCollectedAllTime>(response.GetGSDataList("first").Cast<object>().ToList(),
				data => {return new _LeaderboardEntry_bloodCollectedAllTime(data);});}
		}
		/// <summary>
		/// Same wrapping over the "last" list.
		/// </summary>
		public GSEnumerable<_LeaderboardEntry_bloodCollectedAllTime> Last_bloodCollectedAllTime{
			get{return new GSEnumerable<_LeaderboardEntry_bloodCollectedAllTime>(response.GetGSDataList("last").Cast<object>().ToList(),
				data => {return new _LeaderboardEntry_bloodCollectedAllTime(data);});}
		}
	}
}
