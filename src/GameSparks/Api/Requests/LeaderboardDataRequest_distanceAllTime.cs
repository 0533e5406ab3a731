/*
 * Sends a leaderboard data query fixed to the distanceAllTime board and wraps its reply in a typed
 * response. Besides the fields the around-me request offers, this class also sets a challenge
 * instance id and an offset. Every setter writes into the inherited request object and returns
 * this for chaining. BuildResponse turns the reply into LeaderboardDataResponse_distanceAllTime,
 * whose entries expose distance.
 */
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
namespace GameSparks.Api.Requests
{
	public class LeaderboardDataRequest_distanceAllTime : GSTypedRequest<LeaderboardDataRequest_distanceAllTime, LeaderboardDataResponse_distanceAllTime>
	{
		/// <summary>
		/// The base class gets the LeaderboardDataRequest type, and the short code line below fixes
		/// the board to distanceAllTime.
		/// </summary>
		public LeaderboardDataRequest_distanceAllTime() : base("LeaderboardDataRequest")
		{
			request.AddString("leaderboardShortCode", "distanceAllTime");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LeaderboardDataResponse_distanceAllTime(response);
		}

		public LeaderboardDataRequest_distanceAllTime SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LeaderboardDataRequest_distanceAllTime SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		public LeaderboardDataRequest_distanceAllTime SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		public LeaderboardDataRequest_distanceAllTime SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		public LeaderboardDataRequest_distanceAllTime SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		/// <summary>
		/// Sent as a long under offset. For example, SetOffset(20).SetEntryCount(10) writes both
		/// numbers to the same request.
		/// </summary>
		public LeaderboardDataRequest_distanceAllTime SetOffset(long offset)
		{
			request.AddNumber("offset", offset);
			return this;
		}
		public LeaderboardDataRequest_distanceAllTime SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		public LeaderboardDataRequest_distanceAllTime SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		public LeaderboardDataRequest_distanceAllTime SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
	
}
