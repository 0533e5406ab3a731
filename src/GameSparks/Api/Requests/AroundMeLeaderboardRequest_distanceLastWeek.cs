/*
 * Sends an around-me leaderboard query fixed to the distanceLastWeek board and returns its reply
 * as a typed response. Construction sets the request type and short code. The chainable setters
 * each write one field into the inherited request object. BuildResponse wraps the raw GSObject in
 * AroundMeLeaderboardResponse_distanceLastWeek, whose entries expose MAX_distance and MAX_day.
 */
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
namespace GameSparks.Api.Requests
{
	public class AroundMeLeaderboardRequest_distanceLastWeek : GSTypedRequest<AroundMeLeaderboardRequest_distanceLastWeek, AroundMeLeaderboardResponse_distanceLastWeek>
	{
		public AroundMeLeaderboardRequest_distanceLastWeek() : base("AroundMeLeaderboardRequest")
		{
			request.AddString("leaderboardShortCode", "distanceLastWeek");
		}
		
		/// <summary>
		/// Returns the distanceLastWeek wrapper so the reply's lists are read with that board's
		/// entry fields.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new AroundMeLeaderboardResponse_distanceLastWeek(response);
		}

		public AroundMeLeaderboardRequest_distanceLastWeek SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		public AroundMeLeaderboardRequest_distanceLastWeek SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		public AroundMeLeaderboardRequest_distanceLastWeek SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		public AroundMeLeaderboardRequest_distanceLastWeek SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		/// <summary>
		/// Writes a boolean field named social. Like the other setters it returns this, so it can
		/// sit anywhere in a chain.
		/// </summary>
		public AroundMeLeaderboardRequest_distanceLastWeek SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		public AroundMeLeaderboardRequest_distanceLastWeek SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		public AroundMeLeaderboardRequest_distanceLastWeek SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
	
}
