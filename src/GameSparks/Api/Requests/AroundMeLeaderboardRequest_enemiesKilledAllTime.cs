/*
 * Sends an around-me leaderboard query fixed to the enemiesKilledAllTime board and turns the reply
 * into a typed response. The constructor sets the request type and short code once. The chainable
 * setters add entry counts, friend and team filters, the social flag and first or last counts to
 * the inherited request object. BuildResponse wraps the reply in
 * AroundMeLeaderboardResponse_enemiesKilledAllTime so each entry exposes enemiesKilled.
 */
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
namespace GameSparks.Api.Requests
{
	public class AroundMeLeaderboardRequest_enemiesKilledAllTime : GSTypedRequest<AroundMeLeaderboardRequest_enemiesKilledAllTime, AroundMeLeaderboardResponse_enemiesKilledAllTime>
	{
		public AroundMeLeaderboardRequest_enemiesKilledAllTime() : base("AroundMeLeaderboardRequest")
		{
			// Runs before any setter can, so the short code is present on every instance of this
			// class.
			request.AddString("leaderboardShortCode", "enemiesKilledAllTime");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new AroundMeLeaderboardResponse_enemiesKilledAllTime(response);
		}

		public AroundMeLeaderboardRequest_enemiesKilledAllTime SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		public AroundMeLeaderboardRequest_enemiesKilledAllTime SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		/// <summary>
		/// Returns this so further setters can follow in the same expression.
		/// </summary>
		public AroundMeLeaderboardRequest_enemiesKilledAllTime SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		public AroundMeLeaderboardRequest_enemiesKilledAllTime SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		public AroundMeLeaderboardRequest_enemiesKilledAllTime SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		public AroundMeLeaderboardRequest_enemiesKilledAllTime SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		public AroundMeLeaderboardRequest_enemiesKilledAllTime SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
	
}
