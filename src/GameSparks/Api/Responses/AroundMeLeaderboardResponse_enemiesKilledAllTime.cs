/*
 * Reads an around-me leaderboard reply for the enemiesKilledAllTime board as typed entries. Each
 * of the three properties takes one list from the inherited response data, under data, first or
 * last. It wraps every element in a _LeaderboardEntry_enemiesKilledAllTime that exposes
 * enemiesKilled.
 */
using System.Linq;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
namespace GameSparks.Api.Responses
{
	public class AroundMeLeaderboardResponse_enemiesKilledAllTime : AroundMeLeaderboardResponse
	{
		public AroundMeLeaderboardResponse_enemiesKilledAllTime (GSData data) : base(data){}
		public GSEnumerable<_LeaderboardEntry_enemiesKilledAllTime> Data_enemiesKilledAllTime{
			get {
				     return new GSEnumerable<_LeaderboardEntry_enemiesKilledAllTime>((response.GetGSDataList("data")).Cast<object>().ToList(), data => new _LeaderboardEntry_enemiesKilledAllTime(data));
			}
		}
		public GSEnumerable<_LeaderboardEntry_enemiesKilledAllTime> First_enemiesKilledAllTime{
			get {
				     return new GSEnumerable<_LeaderboardEntry_enemiesKilledAllTime>((response.GetGSDataList("first")).Cast<object>().ToList(), data => new _LeaderboardEntry_enemiesKilledAllTime(data));
			}
		}
		public GSEnumerable<_LeaderboardEntry_enemiesKilledAllTime> Last_enemiesKilledAllTime{
			get {
				     // The lambda parameter is one element of the list. It is handed to the entry
				     // constructor, which passes it on to the _LeaderboardData base.
				     return new GSEnumerable<_LeaderboardEntry_enemiesKilledAllTime>((response.GetGSDataList("last")).Cast<object>().ToList(), data => new _LeaderboardEntry_enemiesKilledAllTime(data));
			}
		}
	}
	
}
