// SDK stand-in: GameSparks stock requests, responses, messages, settings, platform and RT types.
using System;
using System.Collections.Generic;
using System.Linq;
using GameSparks.Core;
using GameSparks.Api.Responses;
using UnityEngine;

public class GameSparksSettings : ScriptableObject
{
	public static bool PreviewBuild;
}

namespace GameSparks.Platforms
{
	public class DefaultPlatform : MonoBehaviour
	{
		/// <summary>
		/// Reports GameSparks available on the first frame without any server connection, unlike
		/// the SDK's platform, which raises GameSparksAvailable only once connected.
		/// </summary>
		void Start()
		{
			GS.Available = true;
			if (GS.GameSparksAvailable != null)
			{
				GS.GameSparksAvailable(true);
			}
		}

		void Update()
		{
			GS.Update();
		}
	}
}

namespace GameSparks.Api.Requests
{
	public class DeviceAuthenticationRequest : GSTypedRequest<DeviceAuthenticationRequest, AuthenticationResponse>
	{
		public DeviceAuthenticationRequest() : base("DeviceAuthenticationRequest")
		{
			// The constructor fills in the device id and a fixed ANDROID OS itself, whereas the
			// GameSparks request leaves these to its setters.
			request.AddString("deviceId", SystemInfo.deviceUniqueIdentifier);
			request.AddString("deviceOS", "ANDROID");
		}

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new AuthenticationResponse(response);
		}
	}

	public class FacebookConnectRequest : GSTypedRequest<FacebookConnectRequest, AuthenticationResponse>
	{
		public FacebookConnectRequest() : base("FacebookConnectRequest")
		{
		}

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new AuthenticationResponse(response);
		}

		public FacebookConnectRequest SetAccessToken(string accessToken)
		{
			request.AddString("accessToken", accessToken);
			return this;
		}

		public FacebookConnectRequest SetDoNotLinkToCurrentPlayer(bool doNotLinkToCurrentPlayer)
		{
			request.AddBoolean("doNotLinkToCurrentPlayer", doNotLinkToCurrentPlayer);
			return this;
		}

		public FacebookConnectRequest SetSwitchIfPossible(bool switchIfPossible)
		{
			request.AddBoolean("switchIfPossible", switchIfPossible);
			return this;
		}

		public FacebookConnectRequest SetSyncDisplayName(bool syncDisplayName)
		{
			request.AddBoolean("syncDisplayName", syncDisplayName);
			return this;
		}
	}

	public class AccountDetailsRequest : GSTypedRequest<AccountDetailsRequest, AccountDetailsResponse>
	{
		public AccountDetailsRequest() : base("AccountDetailsRequest")
		{
		}

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new AccountDetailsResponse(response);
		}
	}

	public class ListGameFriendsRequest : GSTypedRequest<ListGameFriendsRequest, ListGameFriendsResponse>
	{
		public ListGameFriendsRequest() : base("ListGameFriendsRequest")
		{
		}

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new ListGameFriendsResponse(response);
		}
	}

	public class GetLeaderboardEntriesRequest : GSTypedRequest<GetLeaderboardEntriesRequest, GetLeaderboardEntriesResponse>
	{
		public GetLeaderboardEntriesRequest() : base("GetLeaderboardEntriesRequest")
		{
		}

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GetLeaderboardEntriesResponse(response);
		}

		public GetLeaderboardEntriesRequest SetLeaderboards(List<string> leaderboards)
		{
			request.AddStringList("leaderboards", leaderboards);
			return this;
		}

		public GetLeaderboardEntriesRequest SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
	}

	public class DismissMessageRequest : GSTypedRequest<DismissMessageRequest, DismissMessageResponse>
	{
		public DismissMessageRequest() : base("DismissMessageRequest")
		{
		}

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new DismissMessageResponse(response);
		}

		public DismissMessageRequest SetMessageId(string messageId)
		{
			request.AddString("messageId", messageId);
			return this;
		}
	}

	public class PushRegistrationRequest : GSTypedRequest<PushRegistrationRequest, PushRegistrationResponse>
	{
		public PushRegistrationRequest() : base("PushRegistrationRequest")
		{
		}

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new PushRegistrationResponse(response);
		}

		public PushRegistrationRequest SetPushId(string pushId)
		{
			request.AddString("pushId", pushId);
			return this;
		}
	}
}

namespace GameSparks.Api.Responses
{
	public class AuthenticationResponse : GSTypedResponse
	{
		public AuthenticationResponse(GSData data) : base(data)
		{
		}

		public bool? NewPlayer
		{
			get { return response.GetBoolean("newPlayer"); }
		}
	}

	public class AccountDetailsResponse : GSTypedResponse
	{
		public AccountDetailsResponse(GSData data) : base(data)
		{
		}

		public string UserId
		{
			get { return response.GetString("userId"); }
		}

		public string DisplayName
		{
			get { return response.GetString("displayName"); }
		}
	}

	public class ListGameFriendsResponse : GSTypedResponse
	{
		public ListGameFriendsResponse(GSData data) : base(data)
		{
		}

		public GSEnumerable<_Player> Friends
		{
			get { return new GSEnumerable<_Player>(response.GetObjectList("friends"), data => new _Player(data)); }
		}

		public class _Player : GSTypedResponse
		{
			public _Player(GSData data) : base(data)
			{
			}

			public string Id
			{
				get { return response.GetString("id"); }
			}

			public string DisplayName
			{
				get { return response.GetString("displayName"); }
			}

			public GSData ExternalIds
			{
				get { return response.GetGSData("externalIds"); }
			}
		}
	}

	public class GetLeaderboardEntriesResponse : GSTypedResponse
	{
		public GetLeaderboardEntriesResponse(GSData data) : base(data)
		{
		}
	}

	public class DismissMessageResponse : GSTypedResponse
	{
		public DismissMessageResponse(GSData data) : base(data)
		{
		}
	}

	public class PushRegistrationResponse : GSTypedResponse
	{
		public PushRegistrationResponse(GSData data) : base(data)
		{
		}

		public string RegistrationId
		{
			get { return response.GetString("registrationId"); }
		}
	}

	public class LogEventResponse : GSTypedResponse
	{
		public LogEventResponse(GSData data) : base(data)
		{
		}
	}

	public class LogChallengeEventResponse : GSTypedResponse
	{
		public LogChallengeEventResponse(GSData data) : base(data)
		{
		}
	}

	public class LeaderboardDataResponse : GSTypedResponse
	{
		public LeaderboardDataResponse(GSData data) : base(data)
		{
		}

		public GSEnumerable<_LeaderboardData> Data
		{
			get { return new GSEnumerable<_LeaderboardData>(response.GetObjectList("data"), data => new _LeaderboardData(data)); }
		}

		public class _LeaderboardData : GSTypedResponse
		{
			public _LeaderboardData(GSData data) : base(data)
			{
			}

			public string UserId
			{
				get { return response.GetString("userId"); }
			}

			public long? Rank
			{
				get { return response.GetNumber("rank"); }
			}

			public string UserName
			{
				get { return response.GetString("userName"); }
			}

			public GSData ExternalIds
			{
				get { return response.GetGSData("externalIds"); }
			}

			public long? GetNumberValue(string name)
			{
				return response.GetNumber(name);
			}
		}
	}

	public class AroundMeLeaderboardResponse : LeaderboardDataResponse
	{
		public AroundMeLeaderboardResponse(GSData data) : base(data)
		{
		}
	}
}

namespace GameSparks.Api.Messages
{
	public class ScriptMessage : GSTypedResponse
	{
		public static Action<ScriptMessage> Listener;

		public ScriptMessage(GSData data) : base(data)
		{
		}

		public string ExtCode
		{
			get { return response.GetString("extCode"); }
		}

		public GSData Data
		{
			get { return response.GetGSData("data"); }
		}

		public string MessageId
		{
			get { return response.GetString("messageId"); }
		}
	}
}

namespace GameSparks.RT
{
	public struct RTVector
	{
		public float? x, y, z, w;

		public RTVector(float x, float y) : this()
		{
			this.x = x;
			this.y = y;
		}

		public RTVector(float x, float y, float z) : this(x, y)
		{
			this.z = z;
		}

		public RTVector(float x, float y, float z, float w) : this(x, y, z)
		{
			this.w = w;
		}
	}

	public class RTData
	{
		/// <summary>
		/// Only vectors can be stored here, keyed by index, while the GameSparks RTData also holds
		/// ints, floats, strings and nested data.
		/// </summary>
		Dictionary<uint, RTVector> vectors = new Dictionary<uint, RTVector>();

		public RTData SetRTVector(uint index, RTVector value)
		{
			vectors[index] = value;
			return this;
		}

		public RTVector? GetRTVector(uint index)
		{
			RTVector v;
			return vectors.TryGetValue(index, out v) ? v : (RTVector?)null;
		}
	}
}
