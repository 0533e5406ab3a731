/*
 * Sends a leaderboard data query fixed to the enemiesKilledAllTime board and returns the reply as
 * a typed response. After the constructor sets the request type and short code, callers chain
 * setters for a challenge instance id, offset, entry counts, social flag and friend or team
 * filters. Each setter writes one field into the inherited request object. BuildResponse wraps the
 * reply in LeaderboardDataResponse_enemiesKilledAllTime so entries expose enemiesKilled.
 */
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
namespace GameSparks.Api.Requests
{
	public class LeaderboardDataRequest_enemiesKilledAllTime : GSTypedRequest<LeaderboardDataRequest_enemiesKilledAllTime, LeaderboardDataResponse_enemiesKilledAllTime>
	{
		public LeaderboardDataRequest_enemiesKilledAllTime() : base("LeaderboardDataRequest")
		{
			// Written in the constructor, so the short code is in place before any setter adds its
			// field.
			request.AddString("leaderboardShortCode", "enemiesKilledAllTime");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LeaderboardDataResponse_enemiesKilledAllTime(response);
		}

		public LeaderboardDataRequest_enemiesKilledAllTime SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LeaderboardDataRequest_enemiesKilledAllTime SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		public LeaderboardDataRequest_enemiesKilledAllTime SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		public LeaderboardDataRequest_enemiesKilledAllTime SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		public LeaderboardDataRequest_enemiesKilledAllTime SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		public LeaderboardDataRequest_enemiesKilledAllTime SetOffset(long offset)
		{
			request.AddNumber("offset", offset);
			return this;
		}
		/// <summary>
		/// Stored as a boolean under social. Like every setter here it returns this, which allows
		/// chains such as SetSocial(true).SetOffset(0).
		/// </summary>
		public LeaderboardDataRequest_enemiesKilledAllTime SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		public LeaderboardDataRequest_enemiesKilledAllTime SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		public LeaderboardDataRequest_enemiesKilledAllTime SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
	
}
