/*
 * Reads the lists of an around-me leaderboard reply for the bloodCollectedAllTime board as typed
 * entries. Each property pulls one list from the inherited response data, under data, first or
 * last, and maps each element to a _LeaderboardEntry_bloodCollectedAllTime.
 */
using System.Linq;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
namespace GameSparks.Api.Responses
{
	public class AroundMeLeaderboardResponse_bloodCollectedAllTime : AroundMeLeaderboardResponse
	{
		public AroundMeLeaderboardResponse_bloodCollectedAllTime (GSData data) : base(data){}
		public GSEnumerable<_LeaderboardEntry_bloodCollectedAllTime> Data_bloodCollectedAllTime{
			get {
				     // A new enumerable is built on every read. GetGSDataList fetches the list,
				     // Cast and ToList copy it into a List of object, and the lambda wraps each
				     // element as an entry.
				     return new GSEnumerable<_LeaderboardEntry_bloodCollectedAllTime>((response.GetGSDataList("data")).Cast<object>().ToList(), data => new _LeaderboardEntry_bloodCollectedAllTime(data));
			}
		}
		public GSEnumerable<_LeaderboardEntry_bloodCollectedAllTime> First_bloodCollectedAllTime{
			get {
				     return new GSEnumerable<_LeaderboardEntry_bloodCollectedAllTime>((response.GetGSDataList("first")).Cast<object>().ToList(), data => new _LeaderboardEntry_bloodCollectedAllTime(data));
			}
		}
		public GSEnumerable<_LeaderboardEntry_bloodCollectedAllTime> Last_bloodCollectedAllTime{
			get {
				     return new GSEnumerable<_LeaderboardEntry_bloodCollectedAllTime>((response.GetGSDataList("last")).Cast<object>().ToList(), data => new _LeaderboardEntry_bloodCollectedAllTime(data));
			}
		}
	}
	
}
