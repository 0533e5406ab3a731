// Service stand-in: Facebook SDK for Unity, signing in a local player named by FACEBOOK_ID and FACEBOOK_NAME.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}

	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	public interface IGraphResult : IResult
	{
	}

	public interface IAppInviteResult : IResult
	{
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; set; }
		public string TokenString { get; set; }
		public DateTime ExpirationTime { get; set; }
		public IEnumerable<string> Permissions { get; set; }
		public string UserId { get; set; }
	}

	public class FacebookResult : ILoginResult, IGraphResult, IAppInviteResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public string RawResult { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; }
		public AccessToken AccessToken { get; set; }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static string LocalId
		{
			get { return Environment.GetEnvironmentVariable("FACEBOOK_ID") ?? "100000000000001"; }
		}

		public static string LocalName
		{
			get { return Environment.GetEnvironmentVariable("FACEBOOK_NAME") ?? "Local Player"; }
		}

		/// <summary>
		/// Calls onInitComplete at once and ignores onHideUnity.
		/// </summary>
		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
		{
			IsInitialized = true;
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		/// <summary>
		/// Unlike the Facebook SDK, no login dialog appears: a token built from LocalId and
		/// LocalName becomes current, and the callback reports success with every permission
		/// requested.
		/// </summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			AccessToken token = new AccessToken();
			token.UserId = LocalId;
			token.TokenString = "local|" + LocalId + "|" + LocalName;
			token.ExpirationTime = DateTime.Now.AddDays(60);
			token.Permissions = new List<string>(permissions);
			AccessToken.CurrentAccessToken = token;
			if (callback != null)
			{
				callback(new FacebookResult { RawResult = "{\"user_id\":\"" + token.UserId + "\"}", ResultDictionary = new Dictionary<string, object> { { "user_id", token.UserId } }, AccessToken = token });
			}
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}

		/// <summary>
		/// Ignores the query and the method and always answers with the same fixed profile.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			Dictionary<string, object> me = new Dictionary<string, object>();
			me["age_range"] = new Dictionary<string, object> { { "min", 21L } };
			me["locale"] = "en_US";
			me["timezone"] = 0L;
			me["email"] = LocalId + "@facebook.local";
			if (callback != null)
			{
				callback(new FacebookResult { RawResult = "{\"id\":\"" + LocalId + "\"}", ResultDictionary = me });
			}
		}

		public static class Mobile
		{
			/// <summary>
			/// Reports every invite as cancelled without showing a dialog.
			/// </summary>
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
			{
				if (callback != null)
				{
					callback(new FacebookResult { Cancelled = true, RawResult = "{\"cancelled\":true}", ResultDictionary = new Dictionary<string, object> { { "cancelled", true } } });
				}
			}
		}
	}
}
