/*
 * Sends a leaderboard data query fixed to the distanceLastWeek board and wraps the reply in a
 * typed response. The constructor sets the request type and short code. Chainable setters then add
 * optional fields to the inherited request object, such as a challenge instance id, an offset,
 * entry counts and friend or team filters. BuildResponse produces
 * LeaderboardDataResponse_distanceLastWeek, whose entries read MAX-distance and MAX-day.
 */
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
namespace GameSparks.Api.Requests
{
	public class LeaderboardDataRequest_distanceLastWeek : GSTypedRequest<LeaderboardDataRequest_distanceLastWeek, LeaderboardDataResponse_distanceLastWeek>
	{
		public LeaderboardDataRequest_distanceLastWeek() : base("LeaderboardDataRequest")
		{
			request.AddString("leaderboardShortCode", "distanceLastWeek");
		}
		
		/// <summary>
		/// Picks the distanceLastWeek wrapper so the reply's entry lists are decoded with that
		/// board's fields.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LeaderboardDataResponse_distanceLastWeek(response);
		}

		/// <summary>
		/// Written as a string field. The setter returns this so it chains with the numeric
		/// setters.
		/// </summary>
		public LeaderboardDataRequest_distanceLastWeek SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LeaderboardDataRequest_distanceLastWeek SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		public LeaderboardDataRequest_distanceLastWeek SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		public LeaderboardDataRequest_distanceLastWeek SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		public LeaderboardDataRequest_distanceLastWeek SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		public LeaderboardDataRequest_distanceLastWeek SetOffset(long offset)
		{
			request.AddNumber("offset", offset);
			return this;
		}
		public LeaderboardDataRequest_distanceLastWeek SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		public LeaderboardDataRequest_distanceLastWeek SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		public LeaderboardDataRequest_distanceLastWeek SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
	
}
