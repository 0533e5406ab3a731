/*
 * Sends an around-me leaderboard query fixed to the distanceAllTime board and wraps the reply in a
 * typed response. The constructor sets the request type and short code, and the chainable setters
 * add optional fields to the inherited request object. BuildResponse hands the raw reply to
 * AroundMeLeaderboardResponse_distanceAllTime, so callers read distance entries.
 */
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
namespace GameSparks.Api.Requests
{
	public class AroundMeLeaderboardRequest_distanceAllTime : GSTypedRequest<AroundMeLeaderboardRequest_distanceAllTime, AroundMeLeaderboardResponse_distanceAllTime>
	{
		/// <summary>
		/// The base class receives the request type, and the short code is written here, so callers
		/// cannot pick another board through this class.
		/// </summary>
		public AroundMeLeaderboardRequest_distanceAllTime() : base("AroundMeLeaderboardRequest")
		{
			request.AddString("leaderboardShortCode", "distanceAllTime");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new AroundMeLeaderboardResponse_distanceAllTime(response);
		}

		/// <summary>
		/// Each setter returns this so calls can chain, e.g. new
		/// AroundMeLeaderboardRequest_distanceAllTime().SetEntryCount(10).SetSocial(true).
		/// </summary>
		public AroundMeLeaderboardRequest_distanceAllTime SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		public AroundMeLeaderboardRequest_distanceAllTime SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		public AroundMeLeaderboardRequest_distanceAllTime SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		public AroundMeLeaderboardRequest_distanceAllTime SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		public AroundMeLeaderboardRequest_distanceAllTime SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		public AroundMeLeaderboardRequest_distanceAllTime SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		public AroundMeLeaderboardRequest_distanceAllTime SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
	
}
