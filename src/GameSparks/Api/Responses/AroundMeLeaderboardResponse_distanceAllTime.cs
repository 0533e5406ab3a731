/*
 * Reads an around-me leaderboard reply for the distanceAllTime board as typed entries that expose
 * distance. The three properties differ only in the key they read from the inherited response
 * data: data, first or last.
 */
using System.Linq;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
namespace GameSparks.Api.Responses
{
	public class AroundMeLeaderboardResponse_distanceAllTime : AroundMeLeaderboardResponse
	{
		public AroundMeLeaderboardResponse_distanceAllTime (GSData data) : base(data){}
		public GSEnumerable<_LeaderboardEntry_distanceAllTime> Data_distanceAllTime{
			get {
				     // Nothing is cached. Each access fetches the list again and wraps every
				     // element in a new _LeaderboardEntry_distanceAllTime.
				     return new GSEnumerable<_LeaderboardEntry_distanceAllTime>((response.GetGSDataList("data")).Cast<object>().ToList(), data => new _LeaderboardEntry_distanceAllTime(data));
			}
		}
		public GSEnumerable<_LeaderboardEntry_distanceAllTime> First_distanceAllTime{
			get {
				     return new GSEnumerable<_LeaderboardEntry_distanceAllTime>((response.GetGSDataList("first")).Cast<object>().ToList(), data => new _LeaderboardEntry_distanceAllTime(data));
			}
		}
		public GSEnumerable<_LeaderboardEntry_distanceAllTime> Last_distanceAllTime{
			get {
				     return new GSEnumerable<_LeaderboardEntry_distanceAllTime>((response.GetGSDataList("last")).Cast<object>().ToList(), data => new _LeaderboardEntry_distanceAllTime(data));
			}
		}
	}
	
}
