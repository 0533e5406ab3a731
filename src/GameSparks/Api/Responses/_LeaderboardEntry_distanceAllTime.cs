/*
 * Wraps one leaderboard row of the distanceAllTime board, adding a nullable distance read from the
 * row's data to what LeaderboardDataResponse._LeaderboardData provides.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
namespace GameSparks.Api.Responses
{
	public class _LeaderboardEntry_distanceAllTime : LeaderboardDataResponse._LeaderboardData
	{
		public _LeaderboardEntry_distanceAllTime(GSData data) : base(data){}
		public long? distance{
			get{
				return response.GetNumber("distance");	
			}
		}
	}
	
}
