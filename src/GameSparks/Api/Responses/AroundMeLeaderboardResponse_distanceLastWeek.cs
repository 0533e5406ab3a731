/*
 * Reads an around-me leaderboard reply for the distanceLastWeek board. It turns the data, first
 * and last lists of the inherited response into _LeaderboardEntry_distanceLastWeek items that
 * expose MAX_distance and MAX_day.
 */
using System.Linq;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
namespace GameSparks.Api.Responses
{
	public class AroundMeLeaderboardResponse_distanceLastWeek : AroundMeLeaderboardResponse
	{
		public AroundMeLeaderboardResponse_distanceLastWeek (GSData data) : base(data){}
		public GSEnumerable<_LeaderboardEntry_distanceLastWeek> Data_distanceLastWeek{
			get {
				     return new GSEnumerable<_LeaderboardEntry_distanceLastWeek>((response.GetGSDataList("data")).Cast<object>().ToList(), data => new _LeaderboardEntry_distanceLastWeek(data));
			}
		}
		public GSEnumerable<_LeaderboardEntry_distanceLastWeek> First_distanceLastWeek{
			get {
				     // Follows the same path as Data_distanceLastWeek but reads the first key. A
				     // fresh List and enumerable are built on each read.
				     return new GSEnumerable<_LeaderboardEntry_distanceLastWeek>((response.GetGSDataList("first")).Cast<object>().ToList(), data => new _LeaderboardEntry_distanceLastWeek(data));
			}
		}
		public GSEnumerable<_LeaderboardEntry_distanceLastWeek> Last_distanceLastWeek{
			get {
				     return new GSEnumerable<_LeaderboardEntry_distanceLastWeek>((response.GetGSDataList("last")).Cast<object>().ToList(), data => new _LeaderboardEntry_distanceLastWeek(data));
			}
		}
	}
	
}
