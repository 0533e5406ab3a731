/*
 * Wraps one leaderboard row of the enemiesKilledAllTime board, exposing the number under
 * enemiesKilled as a nullable long alongside the base entry's data.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
namespace GameSparks.Api.Responses
{
	public class _LeaderboardEntry_enemiesKilledAllTime : LeaderboardDataResponse._LeaderboardData
	{
		public _LeaderboardEntry_enemiesKilledAllTime(GSData data) : base(data){}
		public long? enemiesKilled{
			get{
				return response.GetNumber("enemiesKilled");	
			}
		}
	}
	
}
