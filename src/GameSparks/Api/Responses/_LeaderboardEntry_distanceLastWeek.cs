/*
 * Wraps one distanceLastWeek leaderboard row, reading MAX-distance and MAX-day as nullable longs.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
namespace GameSparks.Api.Responses
{
	public class _LeaderboardEntry_distanceLastWeek : LeaderboardDataResponse._LeaderboardData
	{
		public _LeaderboardEntry_distanceLastWeek(GSData data) : base(data){}
		public long? MAX_distance{
			get{
				// The key keeps its hyphen, while the property uses an underscore because C# names
				// cannot contain a hyphen.
				return response.GetNumber("MAX-distance");	
			}
		}
		public long? MAX_day{
			get{
				return response.GetNumber("MAX-day");	
			}
		}
	}
	
}
