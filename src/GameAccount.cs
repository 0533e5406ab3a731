/*
 * Manages the player's online account from one persistent Unity component. Once connectivity is
 * reported, it initialises Facebook, adds the GameSparks component and logs in with either a
 * Facebook token or device authentication. It then loads account details, items, missions,
 * gameplay tuning and settings into the game's static stores. Each server section is cached on
 * disk in a hash-checked file, and the cached version number is sent with every load. The cached
 * copy is used whenever the response leaves that section out. Account state is published through
 * static members, and the OnProgress and OnReady callbacks report each stage to other code.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Extensions.Data;
using GameSparks;
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using Facebook.Unity;

/// <summary>
/// Static members hold the account state so other code can read it without a reference. Instance
/// methods drive the connection sequence and parse server data, and ResetAccount finds the instance
/// with FindObjectOfType.
/// </summary>
public class GameAccount : MonoBehaviour {
	
	/// <summary>
	/// Set true only by notifyReady. A reload started by ResetAccount passes false for
	/// notifyWhenDone, so it neither sets this nor raises OnReady.
	/// </summary>
	public static bool Available = false;
	/// <summary>
	/// Script messages from GameSparks, appended in arrival order by onScriptMessage once
	/// startGameSparks has subscribed that handler.
	/// </summary>
	public static List<GameSparks.Api.Messages.ScriptMessage> Messages = new List<GameSparks.Api.Messages.ScriptMessage>();
	
	/// <summary>
	/// Filled from the account details response in updateAccount; null until that response
	/// succeeds.
	/// </summary>
	public static string UserId
	{
		get;
		private set;
	}

	/// <summary>
	/// Upper-cased user id. A 24-character id is split into dash-separated groups; updateAccount
	/// shows the grouping.
	/// </summary>
	public static string UserIdDisplay
	{
		get;
		private set;
	}

	public static string DisplayName
	{
		get;
		private set;
	}
	
	/// <summary>
	/// Built in the player data response from the parsed items and the server's blood and tokens
	/// figures; null until that response arrives.
	/// </summary>
	public static GameData Data 
	{
		get;
		private set;
	}
	
	public static bool FacebookLinked
	{
		get
		{
			// Stored in PlayerPrefs as 1 or 0 so the link survives restarts; any other stored
			// number reads as false. The PlayerPrefs.DeleteAll in ResetAccount also clears it,
			// which turns it back to false.
			return PlayerPrefs.GetInt("FacebookLinked", 0) == 1;
		}
		private set
		{
			PlayerPrefs.SetInt("FacebookLinked", value ? 1 : 0);
		}
	}
	
	/// <summary>
	/// Added in Start; every status it reports drives the connection sequence through
	/// onAvailabilityChanged.
	/// </summary>
	private InternetAvailability internetAvailability;

	/// <summary>
	/// Receives translated status text at each stage of connecting and loading; it may be unset.
	/// </summary>
	public static Action<string> OnProgress;
	
	/// <summary>
	/// Raised by notifyReady when a load with notifyWhenDone set finishes successfully.
	/// </summary>
	public static Action OnReady;

	/// <summary>
	/// Given the connecting text in Start; nothing else in this class writes it.
	/// </summary>
	public static string State;

	/// <summary>
	/// These profile fields are filled from player data and refreshed from the Facebook profile in
	/// onProfileInfo. Nullable numbers stay null until a value arrives, so an absent value is
	/// distinct from zero.
	/// </summary>
	public static int? MinAge;

	public static int? MaxAge;

	public static string Gender;

	/// <summary>
	/// Compared with the current localization language in UpdateLocale; when the two differ, the
	/// new language is sent and stored here.
	/// </summary>
	public static string Locale;

	/// <summary>
	/// Kept apart from Locale, so the Facebook profile locale and the in-game language never
	/// overwrite each other.
	/// </summary>
	public static string FacebookLocale;

	/// <summary>
	/// onProfileInfo accepts both whole and fractional numbers for this field.
	/// </summary>
	public static float? Timezone;

	public static string Email;
	
	/// <summary>
	/// Null when Facebook is not linked. Otherwise it holds the friends that have script data,
	/// sorted by ascending Distance in UpdateFriendInfo.
	/// </summary>
	public static List<GameFriend> Friends;

	/// <summary>
	/// Known item ids. processVariableType maps any of these ids to VariableType.Item.
	/// processReward logs an error when an unlock, gift or upgrade reward names an id that is not
	/// listed here.
	/// </summary>
	private readonly string[] items = new string[] {
		"CP_BLOOD_BAG",
		"CP_BLOOD_BATH",
		"CP_BLOOD_BUCKET",
		"CP_TOKENS_SMALL",
		"CP_TOKENS_SKULL",
		"CP_TOKENS_MEDIUM",
		"CP_TOKENS_LARGE",
		"CP_TOKENS_CELLAR",
		"CP_TOKENS_XL",
		"LC_HEALTH_PACKS",
		"LC_DEADITE_OFF",
		"LC_RABBITS_FOOT",
		"LC_F-BOMB",
		"TR_REVIVE",
		"UP_HEALTH_UPGRADE",
		"WP_FISTS",
		"WP_BOXCUTTER",
		"WP_CROWBAR",
		"WP_MACHETE",
		"WP_CHAINSAW",
		"WP_NAILGUN",
		"WP_REVOLVER",
		"WP_BOOMSTICK",
		"WP_KANDARIAN_BLADE",
		"WT_MELEE_WEAPONS",
		"WT_RANGE_WEAPONS"
	};
	
	// Use this for initialization
	void Start () {
		// Shows the connecting text before the first availability status arrives.
		State = Translate.Text("General/CONNECTING...");
		// The availability checker sits on the same GameObject, so it lives and persists with this
		// one.
		internetAvailability = this.gameObject.AddComponent<InternetAvailability>();
		internetAvailability.availabilityChanged += onAvailabilityChanged;
		// Keeps this object, and the GameSparks component later added to it, alive across scene
		// loads.
		DontDestroyOnLoad(this.gameObject);
	}

	// Public Methods
	public void LinkFacebook(Action<bool> callback = null)
	{
		// A second link attempt is refused and reported as false without touching Facebook.
		if(FacebookLinked)
		{
			Debug.LogWarning("Already linked with Facebook");
			if(callback != null)
			{
				callback(false);
			}
		}
		else if(FB.IsInitialized)
		{
			Debug.Log("GS: Logging into Facebook");
			// Requests the email and friends read permissions. On success the link flag is
			// persisted and the GameSparks login is rerun with the Facebook token.
			FB.LogInWithReadPermissions(new List<string>() { "email", "user_friends" }, delegate(ILoginResult result)
			{
				if(FB.IsLoggedIn)
				{
					Debug.Log("GS: Facebook Logged In. Expires: " + AccessToken.CurrentAccessToken.ExpirationTime.ToString());
					AnalyticsManager.SetFacebookId(AccessToken.CurrentAccessToken.UserId);
					FacebookLinked = true;
					startGameSparksLogin();
				}
				if(callback != null)
				{
					// Reports only the Facebook login outcome; the GameSparks login it started
					// finishes later and is not awaited.
					callback(FB.IsLoggedIn);
				}
			});
		}
		else
		{
			Debug.LogWarning("Facebook not Initialised, can't link to account.");
			if(callback != null)
			{
				callback(false);
			}
		}
	}

	public void UnlinkFacebook(Action<bool> callback = null)
	{
		if(FacebookLinked)
		{
			// Logs out and clears the flag before re-login, so startGameSparksLogin takes the
			// device authentication branch.
			FB.LogOut();
			FacebookLinked = false;
			startGameSparksLogin();
			if(callback != null)
			{
				// Reports true as soon as the re-login is sent; its outcome is not awaited.
				callback(true);
			}
		}
		else
		{
			Debug.LogWarning("Not linked with Facebook");
			if(callback != null)
			{
				callback(false);
			}
		}
	}
	
	public static void PostResults(int distance, int time, int enemiesKilled, int bruteEnemiesKilled, int bloodCollected)
	{
		// Local lifetime totals rise at once, so they reflect the run before the server answers.
		// The totals read in updateAccount replace them on the next load.
		GameData.TotalDistance += distance;
		GameData.TotalTime += time;
		GameData.TotalKills += enemiesKilled;
		GameData.TotalBruteKills += bruteEnemiesKilled;
		GameData.TotalBlood += bloodCollected;

		Debug.Log("PostResults: d:" + distance + " t:" + time + " ek:" + enemiesKilled + " bek:" + bruteEnemiesKilled + " bc:" + bloodCollected);
		// Marked durable, so GameSparks queues the event and resends it if needed; waitForDurables
		// waits for that queue to empty. The current mission set is sent with the run figures, and
		// ranks are refreshed only after the response.
		new GameSparks.Api.Requests.LogEventRequest_postResults().SetDurable(true)
		                                                         .Set_distance(distance)
		                                                         .Set_time(time)
		                                                         .Set_enemiesKilled(enemiesKilled)
		                                                         .Set_bruteEnemiesKilled(bruteEnemiesKilled)
		                                                         .Set_bloodCollected(bloodCollected)
			                                                     .Set_mission(MissionManager.CurrentMissionSet)
		                                                         .Send((response) => 
		{
			// After updating, update the rank information (which is a different request)
			updateRankInfo();
		});
	}

	// Update friend distance information
	public static void UpdateFriendInfo(Action<bool> callback = null)
	{
		// Without a Facebook link there are no friends: Friends becomes null and the callback
		// still gets true.
		if(FacebookLinked)
		{
			new ListGameFriendsRequest().Send((response) => 
			{
				if(!response.HasErrors)
				{
					// The friend list comes from GameSparks, while each friend's details come from
					// the friendData object in the script data, keyed by player id.
					GSEnumerable<ListGameFriendsResponse._Player> friends = response.Friends;
					// The count only sets capacity. Friends without a friendData entry are
					// skipped, so the list can end up shorter.
					Friends = new List<GameFriend>(friends.Count());

					// Extract the custom script info
					GSData scriptInfo = null;
					if(response.ScriptData != null)
					{
						scriptInfo = response.ScriptData.GetGSData("friendData");
					}

					// If friendData is missing, Friends stays empty and the request still counts
					// as a success.
					if(scriptInfo != null)
					{
						foreach (ListGameFriendsResponse._Player friend in friends) 
						{
							if(scriptInfo.ContainsKey(friend.Id))
							{
								GSData data = scriptInfo.GetGSData(friend.Id);

								GameFriend gameFriend = new GameFriend();
								gameFriend.Id = friend.Id;
								gameFriend.FacebookId = friend.ExternalIds.GetString("FB");
								gameFriend.DisplayName = friend.DisplayName;
								gameFriend.Gender = data.GetString("gender");
								gameFriend.Locale = data.GetString("locale");
								// A missing timezone or distance becomes 0, and a missing last
								// mission becomes 1.
								gameFriend.Timezone = data.GetFloat("timezone").HasValue ? data.GetFloat("timezone").Value : 0f;
								gameFriend.Distance = data.GetInt("distance").HasValue ? data.GetInt("distance").Value : 0;
								gameFriend.LastMission = data.GetInt("lastMission").HasValue ? data.GetInt("lastMission").Value : 1;

								Friends.Add(gameFriend);

								// Only friends with a Facebook id get their avatar cached, in a
								// file named after that id with a png extension.
								if(!string.IsNullOrEmpty(gameFriend.FacebookId))
								{
									// Start a coroutine to pre-cache it
									Utilities.CoroutineManager.Start(Utilities.cacheIfNeeded(gameFriend.AvatarUrl, gameFriend.FacebookId + ".png"));
								}
							}
							else
							{
								Debug.Log("can't retrieve friend info for player, skipping: " + friend.Id);
							}
						}
					}

					// Sort them for leaderboard positioning
					Friends.Sort(delegate(GameFriend x, GameFriend y) {
						// Ascending distance. For example, distances 300, 120 and 450 end up
						// ordered 120, 300, 450.
						return x.Distance.CompareTo(y.Distance);
					});

					if(callback != null)
					{
						callback(true);
					}
				}
				else
				{
					// On an error the previous Friends list is left untouched.
					if(callback != null)
					{
						callback(false);
					}
				}
			});
		}
		else
		{
			Friends = null;
			if(callback != null)
			{
				callback(true);
			}
		}
	}
	
	public static void UpdateProperties(List<string> paths, List<object> values, int blood, int tokens, bool durable, Action<bool, int, int> callback)
	{
		// The two lists are wrapped in objects under the stringArray and intArray keys before
		// being sent. Their order is kept as given.
		Dictionary<string, object> pathsData = new Dictionary<string, object>();
		pathsData.Add("stringArray", paths);

		Dictionary<string, object> valuesData = new Dictionary<string, object>();
		valuesData.Add("intArray", values);

		// blood and tokens are sent as offsets, not totals; the resulting totals come back in the
		// script data.
		new GameSparks.Api.Requests.LogEventRequest_updateProperties().Set_paths(new GameSparks.Core.GSData(pathsData))
		                                                              .Set_values(new GameSparks.Core.GSData(valuesData))
		                                                              .Set_bloodOffset(blood)
		                                                              .Set_tokenOffset(tokens)
		                                                              .SetDurable(durable)
		                                                              .Send((response) => 
		{
			// The current totals are the fallback when the response carries none, so the callback
			// gets usable numbers even on error.
			int finalBlood = GameData.Blood;
			int finalTokens = GameData.Tokens;

			if(response.ScriptData != null)
			{
				if(response.ScriptData.ContainsKey("blood"))
				{
					finalBlood = response.ScriptData.GetInt("blood").Value;
				}
				if(response.ScriptData.ContainsKey("tokens"))
				{
					finalTokens = response.ScriptData.GetInt("tokens").Value;
				}
			}

			// Only a timeout gets special handling; every error reports false to the callback.
			if(response.HasErrors)
			{
				// Check if we failed to get a response from the server
				if(response.Errors.ContainsKey("error") && response.Errors.GetString("error") == "timeout")
				{
					// A durable request stays in the GameSparks queue, so it only logs a warning.
					// A non-durable one shows the timeout dialog.
					if(durable)
					{
						// We are adding to our defaults, so will just be retried later
						Debug.LogWarning("durable request timed out");
					}
					else
					{
						MessageDialog.Show("TIMEOUT", null);
					}
				}

				if(callback != null)
				{
					callback(false, finalBlood, finalTokens);
				}
			}
			else
			{
				if(callback != null)
				{
					callback(true, finalBlood, finalTokens);
				}
			}
		});
	}

	// Private Methods
	private void notifyProgress(String message)
	{
		// Messages sent while nothing is subscribed are dropped.
		if(OnProgress != null)
		{
			OnProgress(message);
		}
	}
	
	private void notifyReady()
	{
		// Set before the listeners run, so OnReady handlers already see the account as available.
		Available = true;

		if(OnReady != null)
		{
			OnReady();
		}
	}
	
	private void onAvailabilityChanged(InternetAvailability.Status newStatus)
	{
		// Verifying, Connected and three failure statuses are handled; any other status is
		// ignored.
		switch (newStatus) 
		{
			case InternetAvailability.Status.Verifying:
			notifyProgress(Translate.Text("General/CONNECTING..."));
			break;
			
		case InternetAvailability.Status.Unavailable:
		case InternetAvailability.Status.Error:
		case InternetAvailability.Status.PortalDetected:
			notifyProgress(Translate.Text("General/CAN'T CONNECT TO SERVER, CHECK YOUR CONNECTION..."));
			break;
			
		case InternetAvailability.Status.Connected:
			notifyProgress(Translate.Text("General/CONNECTED..."));
			// Every switch to Connected reruns the Facebook step. startGameSparks adds the
			// GameSparks component only once, so repeated runs do not stack listeners.
			facebookInit();
			break;
		}
	}
	
	private void facebookInit()
	{
		Debug.Log ("GS: Initialising Facebook");

		// FB.Init runs only while Facebook is uninitialised; later calls go straight to
		// onFacebookAvailable.
		if(!FB.IsInitialized)
		{
			FB.Init(onFacebookAvailable, onHideUnity);
		}
		else
		{
			onFacebookAvailable();
		}
	}
	
	private void onHideUnity(bool hide)
	{
		// Called by the Facebook SDK when it shows or hides the game; here it is only logged.
		Debug.Log("Facebook taking control: " + !hide);
	}
	
	private void onFacebookAvailable()
	{
		// Every branch ends in startGameSparks, either directly or through onFacebookLogin, so a
		// Facebook problem never stops the GameSparks login.
		if(FB.IsInitialized)
		{
			Debug.Log ("GS: Facebook Initialised");
			// Only a previously linked player is logged into Facebook automatically; an unlinked
			// player goes on to device authentication.
			if(FacebookLinked)
			{
				if(FB.IsLoggedIn)
				{
					Debug.Log("GS: Facebook Logged In. Expires: " + AccessToken.CurrentAccessToken.ExpirationTime.ToString());
					startGameSparks();
				}
				else
				{
					Debug.Log("GS: Logging into Facebook");
					FB.LogInWithReadPermissions(new List<string>() { "email", "user_friends" }, onFacebookLogin);
				}
			}
			else
			{
				startGameSparks();
			}
		}
		else 
		{
			Debug.Log("GS: Facebook not available");
			startGameSparks();
		}
	}
	
	protected void onFacebookLogin(ILoginResult result)
	{
		// A failed login clears the link flag, so startGameSparksLogin falls back to device
		// authentication.
		if(FB.IsLoggedIn)
		{
			FacebookLinked = true;
			Debug.Log("GS: Facebook Logged In. Expires: " + AccessToken.CurrentAccessToken.ExpirationTime.ToString());
		}
		else 
		{
			FacebookLinked = false;
			Debug.Log("GS: Facebook Logged failed. falling back to DeviceAuthentication");
		}		
		startGameSparks();
	}
	
	private void startGameSparks()
	{
		// The presence of the GameSparks component serves as the guard. If it is missing, the
		// listeners have not been added yet.
		GameSparksUnity gameSparks = GetComponent<GameSparksUnity>();
		if(gameSparks==null)
		{
			// Handlers are subscribed before AddComponent, so they are in place when the new
			// component starts up.
			GS.GameSparksAvailable += onGameSparksAvailable;
			GameSparks.Api.Messages.ScriptMessage.Listener += onScriptMessage;
			gameSparks = this.gameObject.AddComponent<GameSparksUnity>();
			// Settings come from a Resources asset named GameSparksSettings.
			gameSparks.settings = Resources.Load<GameSparksSettings>("GameSparksSettings");
		}
	}
	
	private void onGameSparksAvailable(bool available)
	{
		// An already authenticated session skips the login and goes straight to loading the
		// account.
		if(available)
		{
			if(!GS.Authenticated)
			{
				startGameSparksLogin();
			}
			else
			{
				onAuthenticated();
			}
		}
		else 
		{
			// No retry is attempted here; the progress text is the only signal of the failure.
			notifyProgress(Translate.Text("General/GAME SERVER UNAVAILABLE"));
			Debug.Log("GS: Gamesparks not available");
		}
	}
	
	private void startGameSparksLogin()
	{
		// Also called from LinkFacebook and UnlinkFacebook to log in again after the link state
		// changes.
		if(FacebookLinked)
		{
			Debug.Log("GS: Logging into GameSparks using Facebook token");
			// Uses the current Facebook token. It asks GameSparks to switch to a player already
			// tied to that token where possible, and to sync the display name.
			new FacebookConnectRequest().SetAccessToken(AccessToken.CurrentAccessToken.TokenString)
										.SetDoNotLinkToCurrentPlayer(false)
				  						.SetSwitchIfPossible(true)
										.SetSyncDisplayName(true)
				  						.Send((response) => 
			{
				// A failure ends the sequence: onAuthenticated is not called, so OnReady never
				// fires.
				if(response.HasErrors)
				{
					notifyProgress(Translate.Text("General/FAILED TO LOGIN USING FACEBOOK"));
					Debug.Log("GS: failed to login using Facebook" + response.Errors.JSON);
				}
				else
				{
					Debug.Log("Gamesparks Facebook Login Successful");
					onAuthenticated();
				}
			});
		}
		else
		{
			Debug.Log("GS: Logging into GameSparks using Device Authentication");
			new DeviceAuthenticationRequest().Send((response) => 
			{
				if(response.HasErrors)
				{
					notifyProgress(Translate.Text("General/FAILED TO LOG IN"));
					Debug.Log("GS: failed to login using Device Authenticated: " + response.Errors.JSON);
				}
				else
				{
					// NewPlayer is nullable, and null counts as an existing account; only the log
					// line depends on it.
					if(response.NewPlayer ?? false)
					{
						Debug.Log("Created a new anonymous account");
					}
					else 
					{
						Debug.Log("Logged into existing account");
					}

					onAuthenticated();
				}
			});
		}
	}
	
	private void onAuthenticated()
	{
		// Next, a coroutine waits for the durable queue to empty before updateAccount runs. This
		// ensures queued results such as posted runs are sent before the account is read back.
		Debug.Log("GS: Authenticated with GameSparks");

		// If in facebook, show time-left
		if(FB.IsLoggedIn)
		{
			Debug.Log("Facebook login expires: " + AccessToken.CurrentAccessToken.ExpirationTime.ToString());
		}

		// Wait for queues to clear, then get the latest account information
		StartCoroutine(waitForDurables(delegate() {
			updateAccount();
		}));
	}

	public IEnumerator waitForDurables(Action callback)
	{
		// Polls every 0.2 seconds. With an empty queue the callback runs on the first step; if the
		// queue never empties, the callback never runs.
		while(GS.DurableQueueCount != 0)
		{
			Debug.Log ("Outstanding Requests: " + GS.DurableQueueCount);
			yield return new WaitForSeconds(0.2f);
		}

		callback();
	}
	
	/// <summary>
	/// Clears every PlayerPrefs key, FacebookLinked included, before asking the server to reset the
	/// player.
	/// </summary>
	public static void ResetAccount()
	{
		// Clear all saved keys
		PlayerPrefs.DeleteAll();

		// Send to the server to reset
		new LogEventRequest_resetPlayerData().Send((response) => {
			if(response.HasErrors)
			{
				Debug.Log(response.Errors.JSON);
			}
			else
			{
				// Requires a GameAccount in the scene. It reloads with notifyWhenDone false, so
				// neither OnReady nor Available is touched.
				GameAccount account = GameObject.FindObjectOfType<GameAccount>();
				account.updateAccount(false);
			}
		});
	}

	private void updateAccount(bool notifyWhenDone = true)
	{
		// Three requests go out without waiting on each other: account details, player data and,
		// at the end, the rank reads. Their responses may arrive in any order.
		notifyProgress(Translate.Text("General/UPDATING..."));

		new AccountDetailsRequest().Send((response) => {
			
			if(response.HasErrors)
			{
				Debug.Log(response.Errors.JSON);
			}
			else
			{
				// UserId and DisplayName are set only when this request succeeds.
				UserId = response.UserId;
				DisplayName = response.DisplayName;

				UserIdDisplay = UserId.ToUpper();
				// For example, a 24-character id is split at positions 0, 5, 10, 15 and 20 into
				// groups of 5, 5, 5, 5 and 4 characters, with the UserId prefix. Any other length
				// is shown upper-cased, with no grouping and no prefix.
				if(UserIdDisplay.Length == 24)
				{
					UserIdDisplay = string.Format("UserId: {0}-{1}-{2}-{3}-{4}",
					                              UserIdDisplay.Substring(0, 5),
					                              UserIdDisplay.Substring(5, 5),
					                              UserIdDisplay.Substring(10, 5),
					                              UserIdDisplay.Substring(15, 5),
					                              UserIdDisplay.Substring(20, 4));
				}

				Debug.Log("GS: userId:" + UserId);
			}
		});

		// Load file configs
		int itemsVersion = 0;
		// Each cached config supplies its stored version, or 0 when the file is missing, corrupt
		// or has no version. readGSData has already deleted a bad file before this point.
		GSData storedItems = readGSData("items.cfg");
		if(storedItems != null && storedItems.ContainsKey("version"))
		{
			itemsVersion = storedItems.GetInt("version").Value;
		}
		
		int missionsVersion = 0;
		GSData storedMissions = readGSData("missions.cfg");
		if(storedMissions != null && storedMissions.ContainsKey("version"))
		{
			missionsVersion = storedMissions.GetInt("version").Value;
		}
		
		int gameplayDataVersion = 0;
		GSData storedGameplayData = readGSData("gameplay.cfg");
		if(storedGameplayData != null && storedGameplayData.ContainsKey("version"))
		{
			gameplayDataVersion = storedGameplayData.GetInt("version").Value;
		}
		
		int settingsVersion = 0;
		GSData storedSettings = readGSData("settings.cfg");
		if(storedSettings != null && storedSettings.ContainsKey("version"))
		{
			settingsVersion = storedSettings.GetInt("version").Value;
		}
		
		// Send request
		new LogEventRequest_requestPlayerData().Set_itemsVersion(itemsVersion)
											   .Set_missionsVersion(missionsVersion)
											   .Set_gameplayVersion(gameplayDataVersion)
											   .Set_settingsVersion(settingsVersion)
			              					   .Send((response) => 
		{
			// For items, missions, gameplay and settings, the handler uses the section when the
			// response contains it and otherwise falls back to the cached copy.
			if(response.HasErrors)
			{
				Debug.Log(response.Errors.JSON);
			}
			else
			{
				GSData response_data = response.ScriptData;
				
				// blood and tokens default to 0, while dailyRewardAvailable and
				// consecutiveDailyRewards must be present.
				int blood = response_data.GetInt("blood") ?? 0;
				int tokens = response_data.GetInt("tokens") ?? 0;
				
				// Only a value of exactly 1 marks a daily reward as available.
				GameData.HasDailyReward = response_data.GetInt("dailyRewardAvailable").Value == 1 ? true : false;
				GameData.ConsecutiveDailyReward = response_data.GetInt("consecutiveDailyRewards").Value;

				// Reset first, so a response without the key leaves it false instead of stale.
				// This is GameData's flag, separate from this class's FacebookLinked.
				GameData.FacebookLinked = false;
				if(response_data.ContainsKey("facebookLinked"))
				{
					GameData.FacebookLinked = response_data.GetInt("facebookLinked").Value == 1;
				}
				
				// Get the items
				GSData items = null;
				// A received items section is cached with its own version, or with the version
				// that was sent if it has none. The items are then merged into GameData.Items
				// together with the required itemStates, and Data is built from the result, so
				// items must be processed before Data exists.
				if(response_data.ContainsKey("items"))
				{
					items = response_data.GetGSData("items");

					// Get the version
					if(items.ContainsKey("version"))
					{
						itemsVersion = items.GetInt("version").Value;
					}

					// Save the items
					saveGSData(items, itemsVersion, "items.cfg");
				}
				else
				{
					// We already have the items
					items = storedItems;
				}

				// Get the item states
				GSData states = response_data.GetGSData("itemStates");

				// Process items in to internal representation
				Dictionary<string, Item> gameItems = processItems(GameData.Items, items, states);

				// Create game data
				Data = new GameData(gameItems, blood, tokens);
				
				// Get the missions
				GSData missionSets = null;
				// Mission sets are handled the same way and must be parsed before their states are
				// applied and before MissionManager.Populate receives them.
				if(response_data.ContainsKey("missions"))
				{
					missionSets = response_data.GetGSData("missions");
					
					// Get the version
					if(missionSets.ContainsKey("version"))
					{
						missionsVersion = missionSets.GetInt("version").Value;
					}

					// Save the missions
					saveGSData(missionSets, missionsVersion, "missions.cfg");
				}
				else
				{
					// We already have the missions
					missionSets = storedMissions;
				}
				
				// Process missions in to internal representation
				List<MissionSet> missions = processMissionSets(missionSets);
				
				// Get any current missions
				if(response_data.ContainsKey("missionStates"))
				{
					// Mission states are optional; without them every mission keeps its default
					// state.
					processMissionSetStates(response_data.GetGSData("missionStates"), missions);
				}
				
				// Give mission manager the mission data
				MissionManager.Populate(missions);

				// Get the gameplay data
				GSData gameplayData = null;
				// Gameplay tuning is grouped by mission set and then by mission before
				// Gameplay.Initialise receives it.
				if(response_data.ContainsKey("gameplay"))
				{
					gameplayData = response_data.GetGSData("gameplay");
					
					// Get the version
					if(gameplayData.ContainsKey("version"))
					{
						gameplayDataVersion = gameplayData.GetInt("version").Value;
					}
					
					// Save the dataset
					saveGSData(gameplayData, gameplayDataVersion, "gameplay.cfg");
				}
				else
				{
					// We already have this data
					gameplayData = storedGameplayData;
				}

				// Process gameplay configuration into internal representation
				Dictionary<int, Dictionary<int, List<GameplayChange>>> gameplayConfiguration = processGameplayConfiguration(gameplayData);
				
				// Give game plan this configuration
				Gameplay.Initialise(gameplayConfiguration);

				// Set local game info
				if(response_data.ContainsKey("totalDistance"))
				{
					// Server lifetime totals overwrite the local ones that PostResults added to; a
					// missing key leaves the local value as it is.
					GameData.TotalDistance = response_data.GetInt("totalDistance").Value;
				}
				if(response_data.ContainsKey("totalTime"))
				{
					GameData.TotalTime = response_data.GetInt("totalTime").Value;
				}
				if(response_data.ContainsKey("totalKills"))
				{
					GameData.TotalKills = response_data.GetInt("totalKills").Value;
				}
				if(response_data.ContainsKey("totalBruteKills"))
				{
					GameData.TotalBruteKills = response_data.GetInt("totalBruteKills").Value;
				}
				if(response_data.ContainsKey("totalBlood"))
				{
					GameData.TotalBlood = response_data.GetInt("totalBlood").Value;
				}
				if(response_data.ContainsKey("likeClicked"))
				{
					GameSettings.LikeClicked = response_data.GetInt("likeClicked").Value == 1;
				}

				// Set profile info if it has it
				if(response_data.ContainsKey("MinAge"))
				{
					// Profile fields are set only when present, so values from an earlier load
					// survive.
					MinAge = response_data.GetInt("MinAge");
				}
				if(response_data.ContainsKey("MaxAge"))
				{
					MaxAge = response_data.GetInt("MaxAge");
				}
				if(response_data.ContainsKey("Gender"))
				{
					Gender = response_data.GetString("Gender");
				}
				if(response_data.ContainsKey("Locale"))
				{
					Locale = response_data.GetString("Locale");
				}
				if(response_data.ContainsKey("FacebookLocale"))
				{
					FacebookLocale = response_data.GetString("FacebookLocale");
				}
				if(response_data.ContainsKey("Timezone"))
				{
					Timezone = response_data.GetFloat("Timezone");
				}
				if(response_data.ContainsKey("Email"))
				{
					Email = response_data.GetString("Email");
				}

				// Get settings
				GSData settings = null;
				// Settings are the only cached section checked for null before use; with no
				// response copy and no cache, processing is skipped.
				if(response_data.ContainsKey("settings"))
				{
					settings = response_data.GetGSData("settings");

					// Get version
					if(settings.ContainsKey("version"))
					{
						settingsVersion = settings.GetInt("version").Value;
					}

					// Save the file
					saveGSData(settings, settingsVersion, "settings.cfg");
				}
				else
				{
					// We already have this data
					settings = storedSettings;
				}

				// Process settings
				if(settings != null)
				{
					processSettings(settings);
				}
				
				// Check for issue where lost cached action
				if(Tutorials.NailgunTutorial1() && GameData.Blood < 255)
				{
					// Raises blood to at least 255 while NailgunTutorial1 reports true. For
					// example, blood 200 earns 55, while blood 300 earns nothing. Each top-up is
					// also reported to analytics.
					AnalyticsManager.SourceResource(ResourceType.Bugfix, CurrencyType.Blood, (255 - GameData.Blood), "Bugfix");
					GameData.EarnBlood(255 - GameData.Blood, null);
				}
				if(Tutorials.BoostTutorial1())
				{
					// Same pattern with floors of 50 blood and 5 tokens. For example, 3 tokens
					// earns 2.
					if(GameData.Blood < 50)
					{
						AnalyticsManager.SourceResource(ResourceType.Bugfix, CurrencyType.Blood, (50 - GameData.Blood), "Bugfix");
						GameData.EarnBlood(50 - GameData.Blood, null);
					}
					
					if(GameData.Tokens < 5)
					{
						AnalyticsManager.SourceResource(ResourceType.Bugfix, CurrencyType.Tokens, (5 - GameData.Tokens), "Bugfix");
						GameData.EarnTokens(5 - GameData.Tokens, null);
					}
				}

				// If Facebook try to update the profile information
				if(FacebookLinked)
				{
					// The profile and friends refresh is started here but not awaited, so it does
					// not delay OnReady.
					FB.API("/me?fields=age_range,gender,locale,timezone,email", HttpMethod.GET, onProfileInfo);
					UpdateFriendInfo();
				}

				// Update locale if changed
				UpdateLocale();

				// Reached only on a successful player data response; an error leaves OnReady
				// unraised.
				if(notifyWhenDone)
				{
					notifyReady();
				}
			}
		});
		
		// Update rank info
		updateRankInfo();
	}

	public static void UpdateLocale()
	{
		// Sends a transaction only when the current language differs from Locale, then stores it
		// so the next call does nothing. For example, a null Locale with any language set sends
		// one update.
		string locale = I2.Loc.LocalizationManager.CurrentLanguage;
		if(Locale != locale)
		{
			GameTransaction trans = new GameTransaction("UpdateLocale", null);
			trans.AddCustomProperty("Locale", locale);
			trans.Execute(false);
			Locale = locale;
		}
	}

	private void onProfileInfo(IGraphResult result)
	{
		// Copies changed Facebook profile fields into the statics and batches them into a single
		// UpdateFBData transaction.
		IDictionary<string, object> data = result.ResultDictionary;

		GameTransaction trans = new GameTransaction("UpdateFBData", null);
		bool update = false;

		if(data.ContainsKey("age_range"))
		{
			IDictionary<string, object> ageRange = data["age_range"] as IDictionary<string, object>;
			if(ageRange.ContainsKey("min"))
			{
				// Numbers in the Graph result are unboxed as long first, then narrowed to int.
				int? newMinAge = (int)(long)ageRange["min"];
				if(MinAge != newMinAge)
				{
					MinAge = newMinAge;
					trans.AddCustomProperty("MinAge", newMinAge.Value);
					update = true;
				}
			}
			if(ageRange.ContainsKey("max"))
			{
				int? newMaxAge = (int)(long)ageRange["max"];
				if(MaxAge != newMaxAge)
				{
					MaxAge = newMaxAge;
					trans.AddCustomProperty("MaxAge", newMaxAge.Value);
					update = true;
				}
			}
		}
		
		if(data.ContainsKey("gender"))
		{
			string newGender = data["gender"] as string;
			if(Gender != newGender)
			{
				Gender = newGender;
				trans.AddCustomProperty("Gender", newGender);
				update = true;
			}
		}
		
		if(data.ContainsKey("locale"))
		{
			string newLocale = data["locale"] as string;
			if(FacebookLocale != newLocale)
			{
				FacebookLocale = newLocale;
				trans.AddCustomProperty("FacebookLocale", newLocale);
				update = true;
			}
		}
		
		if(data.ContainsKey("timezone"))
		{
			float? newTimezone = null;
			// The timezone may arrive as a whole or a fractional number; any other type leaves
			// newTimezone null.
			if(data["timezone"] is long)
			{
				newTimezone = (float)(long)data["timezone"];
			}
			else if(data["timezone"] is double)
			{
				newTimezone = (float)(double)data["timezone"];
			}
			if(Timezone != newTimezone)
			{
				Timezone = newTimezone;
				trans.AddCustomProperty("Timezone", newTimezone.Value);
				update = true;
			}
		}

		if(data.ContainsKey("email"))
		{
			string newEmail =  data["email"] as string;
			if(Email != newEmail)
			{
				Email = newEmail;
				trans.AddCustomProperty("Email",  newEmail);
				update = true;
			}
		}

		// The transaction is executed only if at least one field changed.
		if(update)
		{
			trans.Execute(true);
		}
	}

	private static void updateRankInfo()
	{
		// Makes two reads of the distanceAllTime leaderboard, one global and one social.
		List<string> leaderboards = new List<string>();
		leaderboards.Add("distanceAllTime");
		
		new GetLeaderboardEntriesRequest().SetLeaderboards(leaderboards).Send((response) => {
			
			if(response.HasErrors)
			{
				Debug.Log(response.Errors.JSON);
			}
			else
			{
				// The global read sets the high score and global rank, with missing numbers
				// becoming 0. An absent leaderboard entry leaves the previous values.
				GSData distanceAllTime = response.BaseData.GetGSData("distanceAllTime");
				if(distanceAllTime != null)
				{
					GameData.Highscore = distanceAllTime.GetInt("distance") ?? 0;
					GameData.GlobalRank = distanceAllTime.GetInt("rank") ?? 0;
				}
			}
		});

		// The social read, run alongside the global one, sets only the friend rank.
		new GetLeaderboardEntriesRequest().SetLeaderboards(leaderboards).SetSocial(true).Send((response) => {
			
			if(response.HasErrors)
			{
				Debug.Log(response.Errors.JSON);
			}
			else
			{
				GSData distanceAllTime = response.BaseData.GetGSData("distanceAllTime");
				if(distanceAllTime != null)
				{
					GameData.FriendRank = distanceAllTime.GetInt("rank") ?? 0;
				}
			}
		});
	}

	// GameSparks processing
	private Dictionary<string, Item> processItems(Dictionary<string, Item> itemsToUpdate, GSData items, GSData states)
	{
		Dictionary<string, Item> parsedItems;
		// Reuses the dictionary passed in, so the returned map is the same object and keeps items
		// the response did not mention.
		if(itemsToUpdate != null)
		{
			parsedItems = itemsToUpdate;
		}
		else
		{
			parsedItems = new Dictionary<string, Item>();
		}

		foreach (KeyValuePair<string, object> pair in items.BaseData)
		{
			Item existingItem = null;

			// The version entry sits alongside the items but is not an item.
			if(pair.Key == "version")
			{
				continue;
			}

			// The entry may wrap itself in a key equal to the item id; processItem unwraps that.
			GSData item = items.GetGSData(pair.Key);

			GSData state = null;

			// See if an item already exists
			if(parsedItems.ContainsKey(pair.Key))
			{
				existingItem = parsedItems[pair.Key];
			}

			// Check for state
			if(states.ContainsKey(pair.Key))
			{
				// Assumes states is not null; an item without its own state gets a null state.
				state = states.GetGSData(pair.Key);
			}

			Item parsedItem = processItem(pair.Key, item, state, existingItem);

			// New items are added under their id. Existing ones were updated in place and only
			// raise a change notification.
			if(existingItem == null)
			{
				parsedItems.Add(parsedItem.Id, parsedItem);
			}
			else
			{
				parsedItem.NotifyChange();
			}
		}

		return parsedItems;
	}

	private Item processItem(string id, GSData item, GSData state, Item itemToUpdate)
	{
		// Create item information
		Item parsedItem = itemToUpdate;
		if(parsedItem == null)
		{
			parsedItem = new Item();
		}

		// The type comes from the first two characters of the id, so the id must be at least two
		// characters long. For example, an id starting with WP becomes a Weapon, and an unmatched
		// prefix leaves Type unchanged.
		parsedItem.Id = id;

		// Entries nested under their own id are unwrapped, for both the item and its state.
		if(item.ContainsKey(id))
		{
			item = item.GetGSData(id);
		}

		if(state != null && state.ContainsKey(id))
		{
			state = state.GetGSData(id);
		}

		// Lets get the type
		switch(parsedItem.Id.Substring(0, 2))
		{
			case "CP":
				parsedItem.Type = ItemType.CurrencyPack;
				break;

			case "WP":
				parsedItem.Type = ItemType.Weapon;
				break;

			case "UP":
				parsedItem.Type = ItemType.Upgrade;
				break;

			case "LC":
				parsedItem.Type = ItemType.LuckyCharm;
				break;

			case "TR":
				parsedItem.Type = ItemType.Transient;
				break;

			case "FP":
				parsedItem.Type = ItemType.FeaturePack;
				break;
		}

		// Every field below is written only when its key is present, so a reused item keeps its
		// older values for missing keys.
		if(item.ContainsKey("UnlockPrice"))
		{
			GSData data = item.GetGSData("UnlockPrice");
			parsedItem.UnlockPrice = processPrice(data, parsedItem.Id);
		}
		
		if(item.ContainsKey("OfferPrice"))
		{
			GSData data = item.GetGSData("OfferPrice");
			parsedItem.OfferPrice = processPrice(data, parsedItem.Id);
		}

		if(item.ContainsKey("UnlockedInMission"))
		{
			parsedItem.UnlockedInMission = item.GetString("UnlockedInMission");
		}

		if(item.ContainsKey("Quantity"))
		{
			parsedItem.Quantity = item.GetInt("Quantity") ?? 0;
		}

		if(item.ContainsKey("TotalLevels"))
		{
			parsedItem.TotalLevels = item.GetInt("TotalLevels") ?? 0;

			// This is the highest level which can be upgraded to
			if(parsedItem.Type == ItemType.Weapon)
			{
				// For weapons the level rises by one whenever TotalLevels is given. A CurrentLevel
				// in the state below replaces the result.
				parsedItem.CurrentLevel++;
			}
		}

		if(item.ContainsKey("Price"))
		{
			List<GSData> prices = item.GetGSDataList("Price");
			// One price per level. An invalid entry logs an error and leaves that slot at its
			// default value.
			parsedItem.Price = new Price[prices.Count];

			for (int i = 0; i < prices.Count; i++) 
			{
				Price? parsedPrice = processPrice(prices[i], parsedItem.Id);
				if(parsedPrice != null)
				{
					parsedItem.Price[i] = parsedPrice.Value;
				}
				else
				{
					Debug.LogError("Invalid Price specified for level: " + i);
				}
			}
		}

		if(item.ContainsKey("Rank"))
		{
			parsedItem.Rank = item.GetInt("Rank") ?? 0;
		}
		
		if(item.ContainsKey("Bonus"))
		{
			List<GSData> bonus = item.GetGSDataList("Bonus");
			parsedItem.Bonus = new Bonus[bonus.Count];
			
			for (int i = 0; i < bonus.Count; i++) 
			{
				// processBonus returns null when Type or Quantity is missing, and that null is
				// stored as the entry.
				parsedItem.Bonus[i] = processBonus(bonus[i]);
			}
		}

		if(item.ContainsKey("Properties"))
		{
			parsedItem.Properties = item.GetStringList("Properties").ToArray();
		}

		if(item.ContainsKey("PropertyValues"))
		{
			// PropertyValues is a list of levels, each holding one number per property name.
			// Properties must already be set, because its length gives the column count.
			List<object> valuesSets = (List<object>)item.BaseData["PropertyValues"];
			parsedItem.PropertyValues = new int[valuesSets.Count, parsedItem.Properties.Length];

			for (int levelIndex = 0; levelIndex < valuesSets.Count; levelIndex++) 
			{
				for (int valueIndex = 0; valueIndex < parsedItem.Properties.Length; valueIndex++) 
				{
					List<object> valuesSet = valuesSets[levelIndex] as List<object>;
					// Values arrive as doubles and are truncated. For example, 12.7 becomes 12.
					double value = (double)valuesSet[valueIndex];
					parsedItem.PropertyValues[levelIndex, valueIndex] = (int)value;
				}
			}
		}

		if(item.ContainsKey("BloodPerKill"))
		{
			parsedItem.BloodPerKill = item.GetInt("BloodPerKill") ?? 0;
		}

		if(item.ContainsKey("StartAmmo"))
		{
			parsedItem.StartAmmo = item.GetInt("StartAmmo") ?? 0;
		}

		if(item.ContainsKey("AmmoUpgrade"))
		{
			parsedItem.AmmoUpgrade = item.GetInt("AmmoUpgrade") ?? 0;
		}

		if(item.ContainsKey("Damage"))
		{
			parsedItem.Damage = item.GetInt("Damage") ?? 0;
		}

		if(item.ContainsKey("ProjectileDamage"))
		{
			parsedItem.ProjectileDamage = item.GetInt("ProjectileDamage") ?? 0;
		}

		if(item.ContainsKey("Projectiles"))
		{
			parsedItem.Projectiles = item.GetInt("Projectiles") ?? 0;
		}

		if(item.ContainsKey("Spread"))
		{
			parsedItem.Spread = item.GetInt("Spread") ?? 0;
		}

		// Always reset to four zeros. A BlockDamage list that can't be read as ints also gives
		// four zeros, while a readable list sets the array to its own length.
		parsedItem.BlockDamage = new int[4];
		if(item.ContainsKey("BlockDamage"))
		{
			List<int> blockDamage = item.GetIntList("BlockDamage");
			if(blockDamage == null)
			{
				blockDamage = new List<int>();
				for (int i = 0; i < 4; i++) 
				{
					blockDamage.Add(0);
				}
			}
			parsedItem.BlockDamage = blockDamage.ToArray();
		}

		if(item.ContainsKey("Reward"))
		{
			GSData reward = item.GetGSData("Reward");
			parsedItem.Reward = processReward(reward);
		}

		if(item.ContainsKey("UnlockSubstituteReward"))
		{
			GSData unlockSubstituteReward = item.GetGSData("UnlockSubstituteReward");
			parsedItem.UnlockSubstituteReward = processReward(unlockSubstituteReward);
		}

		if(item.ContainsKey("LevelSubstituteReward"))
		{
			GSData levelSubstituteReward = item.GetGSData("LevelSubstituteReward");
			parsedItem.LevelSubstituteReward = processReward(levelSubstituteReward);
		}

		// Check for any user-state
		if(state != null)
		{
			if(state.ContainsKey("Locked"))
			{
				// Any positive Locked value marks the item locked.
				parsedItem.Locked = (state.GetInt("Locked") ?? 0) > 0 ? true : false;

				// Sampled items are always counted as unlocked
				if(parsedItem.IsSampled)
				{
					// A sampled item is forced unlocked, but only when its state carries a Locked
					// key.
					parsedItem.Locked = false;
				}
			}

			if(state.ContainsKey("CurrentLevel"))
			{
				parsedItem.CurrentLevel = state.GetInt("CurrentLevel") ?? 0;
			}

			if(state.ContainsKey("Upgraded"))
			{
				// Only exactly 1 counts as upgraded.
				parsedItem.upgraded = (state.GetInt("Upgraded") ?? 0) == 1 ? true : false;
			}
		}

		// Pre-cache text
		parsedItem.SetText();

		return parsedItem;
	}

	private List<MissionSet> processMissionSets(GSData data)
	{
		// Sorted by set number, so the returned list is in set order whatever order the response
		// used.
		SortedDictionary<int, MissionSet> parsedMissions = new SortedDictionary<int, MissionSet>();
		
		foreach (KeyValuePair<string, object> pair in data.BaseData)
		{
			if(pair.Key == "version")
			{
				continue;
			}

			// Set keys carry a one-character prefix before the number, like the mission state
			// keys. For example, a key ending in 3 gives set 3, and a repeated set number makes
			// Add throw.
			int set = int.Parse(pair.Key.Substring(1));

			GSData mission = data.GetGSData(pair.Key);
			List<GSData> missions = mission.GetGSDataList("MissionSet");
			GSData reward = mission.GetGSData("Reward");
			
			MissionSet parsedMissionSet = processMissionSet(set, missions, reward);
			
			// Add it to the collection
			parsedMissions.Add(set, parsedMissionSet);
		}
		
		// The list is ordered by set number, which processMissionSetStates depends on when it
		// looks sets up by position.
		return parsedMissions.Values.ToList<MissionSet>();
	}

	private MissionSet processMissionSet(int set, List<GSData> missions, GSData reward)
	{
		MissionSet missionSet = new MissionSet();
		missionSet.Set = set;
		
		// Missions are numbered from 1 in list order.
		int index = 1;
		List<Mission> sortedMissions = new List<Mission>();
		foreach(GSData mission in missions)
		{
			sortedMissions.Add(processMission(set, index, mission));
			index++;
		}
		missionSet.Missions = sortedMissions.ToArray();

		missionSet.Reward = processReward(reward);

		return missionSet;
	}
	
	private Mission processMission(int set, int index, GSData data)
	{
		// Lets get type
		MissionType type = processMissionType(data.GetString("Type"));
		
		// Get cost if it has one
		Price? skipCost = null;
		// SkipCost passes no item id, because only Money prices record one.
		if(data.ContainsKey("SkipCost"))
		{
			skipCost = processPrice(data.GetGSData("SkipCost"), null);
		}
		
		// Get the variable and parameter
		Variable variable = processVariable(data);

		// Check if it has a constraint
		Constraint[] constraints = null;
		if(data.ContainsKey("Constraints"))
		{
			constraints = processConstraints(data.GetGSData("Constraints"));
		}

		// If the mission requires a variable and doesn't have one, report it
		if(type != MissionType.Always && type != MissionType.Never && variable.Type == VariableType.None)
		{
			// Only Always and Never may lack a variable; any other type without one is logged but
			// the mission is still built.
			Debug.LogError("Mission of type: " + type + " has no variable defined");
		}

		// Build the object which will parse the type
		return new Mission(set, index, type, skipCost, variable, constraints);
	}
	
	private MissionType processMissionType(string missionType)
	{
		// ">=" maps to Passed. An unknown string is logged and treated as Always.
		switch(missionType)
		{
			case "Always":
				return MissionType.Always;
			case "Never":
				return MissionType.Never;
			case ">=":
				return MissionType.Passed;
			case "UpgradeLevel":
				return MissionType.UpgradeLevel;
		}
		
		Debug.LogError("Invalid MissionType: " + missionType);
		
		return MissionType.Always;
	}

	private Variable processVariable(GSData data)
	{
		Variable variable = new Variable();

		// Without a Variable key the type is None, and no quantity or string is read.
		if(!data.ContainsKey("Variable"))
		{
			variable.Type = VariableType.None;
			return variable;
		}
		else
		{
			string variableType = data.GetString("Variable");
			variable.Type = processVariableType(variableType);
		}

		// Every counted type needs a Quantity. A missing one is logged and leaves the default
		// value.
		switch(variable.Type)
		{
			case VariableType.MissionDistance:
			case VariableType.MissionTime:
			case VariableType.Distance:
			case VariableType.Time:
			case VariableType.Blood:
			case VariableType.WeaponPickups:
			case VariableType.AmmoPickups:
			case VariableType.SpellPickups:
			case VariableType.HealthPickups:
			case VariableType.WeaponPickupTypes:
			case VariableType.AmmoPickupTypes:
			case VariableType.Revives:
			case VariableType.Charms:
			case VariableType.CharmTypes:
			case VariableType.MissionDeadites:
			case VariableType.Deadites:
			case VariableType.MissionBruteDeadites:
			case VariableType.BruteDeadites:
			case VariableType.WitchKills:
			case VariableType.Damage:
			case VariableType.Item:
			case VariableType.Rate:
				{
					if(!data.ContainsKey("Quantity"))
					{
						Debug.LogError ("Variable of type: " + variable.Type.ToString() + " has no quantity!");
					}
					else
					{
						variable.VariableParamInt = data.GetInt("Quantity").Value;
					}
					break;
				}
		}

		switch(variable.Type)
		{
			case VariableType.Item:
			{
				// For Item variables the string parameter is the item id itself, which
				// processVariableType matched against items.
				variable.VariableParamString = data.GetString("Variable");
				break;
			}
			case VariableType.CharmTypes:
			{
				// CharmTypes reads the charm from the CharmType key instead.
				variable.VariableParamString = data.GetString("CharmType");
				break;
			}
		}
		
		return variable;
	}

	private VariableType processVariableType(string variableType)
	{
		// Item ids are checked before the names below, so an id listed in items never reaches the
		// switch.
		if(items.Contains(variableType))
		{
			// Its an item, we will use the 'item' variable type and the index for the particular item
			return VariableType.Item;
		}

		switch(variableType)
		{
			case "MissionDistance":
				return VariableType.MissionDistance;
			case "MissionTime":
				return VariableType.MissionTime;
		    case "Distance":
				return VariableType.Distance;
			case "Time":
				return VariableType.Time;
			case "Blood":
				return VariableType.Blood;
			case "WeaponPickups":
				return VariableType.WeaponPickups;
			case "AmmoPickups":
				return VariableType.AmmoPickups;
			case "SpellPickups":
				return VariableType.SpellPickups;
			case "HealthPickups":
				return VariableType.HealthPickups;
			case "WeaponPickupTypes":
				return VariableType.WeaponPickupTypes;
			case "AmmoPickupTypes":
				return VariableType.AmmoPickupTypes;
			case "Revives":
				return VariableType.Revives;
			case "Charms":
				return VariableType.Charms;
			case "CharmTypes":
				return VariableType.CharmTypes;
			case "MissionDeadites":
				return VariableType.MissionDeadites;
			case "Deadites":
				return VariableType.Deadites;
			case "MissionBruteDeadites":
				return VariableType.MissionBruteDeadites;
			case "BruteDeadites":
				return VariableType.BruteDeadites;
			case "WitchKills":
				return VariableType.WitchKills;
			case "Damage":
				return VariableType.Damage;
			case "Item":
				return VariableType.Item;
			case "Rate":
				return VariableType.Rate;
		}

		// An unknown name is logged and falls back to Distance.
		Debug.LogError("Invalid VariableType: " + variableType);

		return VariableType.Distance;
	}

	private Constraint[] processConstraints(GSData data)
	{
		// A constraint can have multiple parameters, the constraint becomes passed when all of these are met
		List<Constraint> constraints = new List<Constraint>();
		 
		// Each key names a constraint type and its value is that constraint's parameter. For
		// example, WithinTime with 30.0 gives an int parameter of 30. The no-streak types carry no
		// parameter.
		foreach(KeyValuePair<string, object> pair in data.BaseData)
		{
			Constraint constraint = new Constraint();

			// Lets get the constraint type
			constraint.Type = processConstraintType(pair.Key);
			
			// Get the variable
			switch(constraint.Type)
			{
				case ConstraintType.Weapon:
				case ConstraintType.WeaponStreak:
				{
					constraint.ConstraintParamString = (string)pair.Value;
					break;
				}
				case ConstraintType.WeaponTypes:
				case ConstraintType.WithinTime:
				case ConstraintType.WithinDistance:
				{
					constraint.ConstraintParamInt = (int)(double)pair.Value;
					break;
				}
			}
			
			constraints.Add(constraint);
		}

		// An empty Constraints object gives null, the same as a mission with no Constraints key.
		if(constraints.Count == 0)
		{
			return null;
		}

		return constraints.ToArray();
	}

	private ConstraintType processConstraintType(string constraintType)
	{
		switch(constraintType)
		{
			case "Weapon":
				return ConstraintType.Weapon;
			case "WeaponStreak":
				return ConstraintType.WeaponStreak;
			case "WeaponTypes":
				return ConstraintType.WeaponTypes;
			case "NoKillStreak":
				return ConstraintType.NoKillStreak;
			case "NoReviveStreak":
				return ConstraintType.NoReviveStreak;
			case "NoDamageStreak":
				return ConstraintType.NoDamageStreak;
			case "WithinTime":
				return ConstraintType.WithinTime;
			case "WithinDistance":
				return ConstraintType.WithinDistance;
		}
		
		// An unknown name is logged and falls back to Weapon.
		Debug.LogError("Invalid ConstraintType: " + constraintType);
		
		return ConstraintType.Weapon;
	}

	private Reward processReward(GSData data)
	{
		Reward reward = new Reward();

		// Get the type
		reward.Type = processRewardType(data.GetString("Type"));

		// Mystery bags call this method for each content entry, so bags can contain other bags.
		switch(reward.Type)
		{
			case RewardType.MysteryBag:
			{
				// Mystery bags have an array of rewards
				List<GSData> contents = data.GetGSDataList("Content");
				List<Reward> contentArray = new List<Reward>();

				// Parse them each one
				foreach(GSData content in contents)
				{
					contentArray.Add(processReward(content));
				}
				
				// Set the array onto the reward parameter
				reward.RewardParamArray = contentArray.ToArray();
				break;
			}
			case RewardType.Unlock:
			case RewardType.GiftItem:
			{
				// What item?
				reward.RewardParamString = data.GetString("Variable");

				// If this isn't in items, throw an error
				if(!items.Contains(reward.RewardParamString))
				{
					Debug.LogError("Invalid item for unlock reward: " + reward.RewardParamString);
				}

				// Maybe a quantity
				if(data.ContainsKey("Quantity"))
				{
					reward.RewardParamInt = data.GetInt("Quantity").Value;
				}
				else
				{
					// Unlock and gift rewards default to a quantity of 1. An unknown item id is
					// logged but kept.
					reward.RewardParamInt = 1;
				}

				break;
			}
			case RewardType.Blood:
			case RewardType.Tokens:
			{
				// Get the amount
				if(data.ContainsKey("Quantity"))
				{
					reward.RewardParamInt = data.GetInt("Quantity").Value;
				}
				else
				{
					Debug.LogError("No quantity specified for blood or token reward");
				}

				break;
			}
			case RewardType.UpgradeLevel:
			{
				// What item?
				reward.RewardParamString = data.GetString("Variable");
				
				// If this isn't in items, throw an error
				if(!items.Contains(reward.RewardParamString))
				{
					Debug.LogError("Invalid item for UpgradeLevel reward: " + reward.RewardParamString);
				}
				
				// Maybe a quantity
				if(data.ContainsKey("Quantity"))
				{
					reward.RewardParamInt = data.GetInt("Quantity").Value;
				}
				else
				{
					// UpgradeLevel rewards need a quantity; without one it stays at its default.
					Debug.LogError("No quantity specified for UpgradeLevel reward");
				}
				
				break;
			}
			case RewardType.Wallpaper:
			{
				// Get the wallpaper to display
				reward.RewardParamString = data.GetString("Variable");
				break;
			}
		}

		return reward;
	}

	private RewardType processRewardType(string rewardType)
	{
		switch(rewardType)
		{
			case "MysteryBag":
				return RewardType.MysteryBag;
			case "Unlock":
				return RewardType.Unlock;
			case "GiftItem":
				return RewardType.GiftItem;
			case "Blood":
				return RewardType.Blood;
			case "Tokens":
				return RewardType.Tokens;
			case "UpgradeLevel":
				return RewardType.UpgradeLevel;
			case "Wallpaper":
				return RewardType.Wallpaper;
		}
		
		// An unknown name is logged and falls back to Blood.
		Debug.LogError("Invalid RewardType: " + rewardType);
		
		return RewardType.Blood;
	}

	private Price? processPrice(GSData data, string item)
	{
		Price price;
		price = new Price();

		// Returns null unless a known Type and a Quantity are both present. Quantity is kept as a
		// string.
		if(data.ContainsKey("Type"))
		{
			string type = data.GetString("Type");
			switch(type)
			{
				case "Blood":
					price.Type = PriceType.Blood;
					break;
				case "Tokens":
					price.Type = PriceType.Tokens;
					break;
				case "Money":
					price.Type = PriceType.Money;
					// Only Money prices record the item id that was passed in.
					price.Id = item;
					break;
				case "Ad":
					price.Type = PriceType.PaymentAd;
					break;
				case "SampleAd":
					price.Type = PriceType.SampleAd;
					break;
				default:
					Debug.LogError("Unknown currency type specified on price");
					return null;
			}
			
			if(data.ContainsKey("Quantity"))
			{
				price.Quantity = data.GetString("Quantity");

				return price;
			}
		}

		return null;
	}

	private Bonus processBonus(GSData data)
	{
		Bonus bonus = new Bonus();
		
		// Returns null unless both Type and Quantity are present.
		if(data.ContainsKey("Type"))
		{
			bonus.Type = data.GetString("Type");
			
			if(data.ContainsKey("Quantity"))
			{
				bonus.Quantity = data.GetInt("Quantity").Value;
				return bonus;
			}
		}
		
		return null;
	}

	private void processMissionSetStates(GSData data, List<MissionSet> parsedMissions)
	{
		// A state key is mapped to a list position, for example set 1 to index 0. This assumes the
		// list from processMissionSets holds sets numbered consecutively from 1, and keys out of
		// range are skipped.
		foreach (KeyValuePair<string, object> pair in data.BaseData)
		{
			// Get the index (taking away 1, because sets are indexed from 0 internally even though they start at s1)
			int index = int.Parse(pair.Key.Substring(1)) - 1;
			
			if(index >= 0 && parsedMissions.Count > index)
			{
				// Parse the mission
				MissionSet missionSet = parsedMissions[index];
				GSData setState = data.GetGSData(pair.Key);
				
				if(setState.ContainsKey("RewardCollected"))
				{
					missionSet.RewardCollected = setState.GetInt("RewardCollected").Value == 1;
				}

				// Per-set totals missing from the state are reset to 0 rather than kept.
				if(setState.ContainsKey("totalDistance"))
				{
					missionSet.TotalDistance = setState.GetInt("totalDistance").Value;
				}
				else
				{
					missionSet.TotalDistance = 0;
				}
				
				if(setState.ContainsKey("totalTime"))
				{
					missionSet.TotalTime = setState.GetInt("totalTime").Value;
				}
				else
				{
					missionSet.TotalTime = 0;
				}
				
				if(setState.ContainsKey("totalKills"))
				{
					missionSet.TotalKills = setState.GetInt("totalKills").Value;
				}
				else
				{
					missionSet.TotalKills = 0;
				}
				
				if(setState.ContainsKey("totalBruteKills"))
				{
					missionSet.TotalBruteKills = setState.GetInt("totalBruteKills").Value;
				}
				else
				{
					missionSet.TotalBruteKills = 0;
				}
				
				if(setState.ContainsKey("totalBlood"))
				{
					missionSet.TotalBlood = setState.GetInt("totalBlood").Value;
				}
				else
				{
					missionSet.TotalBlood = 0;
				}
				
				// go through each mission state
				foreach (KeyValuePair<string, object> missionPair in setState.BaseData)
				{
					int missionIndex = 0;
					// Only numeric keys are mission states; keys such as totalDistance are skipped
					// here.
					if(!int.TryParse(missionPair.Key, out missionIndex))
					{
						continue;
					}
					
					// Mission keys count from 1. For example, key 2 refers to Missions[1].
					missionIndex--;
					
					if(missionIndex >= 0 && missionSet.Missions.Length > missionIndex)
					{
						GSData missionState = setState.GetGSData(missionPair.Key);
						
						bool accomplished = false;
						if(missionState.ContainsKey("Accomplished"))
						{
							accomplished = missionState.GetInt("Accomplished").Value == 1;
						}
						
						Mission mission = missionSet.Missions[missionIndex];
						mission.SetAccomplished(accomplished);

						// Assume that any existing states are already showing animation
						mission.AnimationPlayed = accomplished;
					}
				}
			}
		}
	}

	/// <summary>
	/// Only keys that are present overwrite GameSettings; absent keys keep whatever value it
	/// already holds. Most values are read with Value, so each key must hold the expected type.
	/// </summary>
	private void processSettings(GSData data)
	{
		if(data.ContainsKey("DebugMode"))
		{
			GameSettings.DebugMode = data.GetBoolean("DebugMode").Value;
		}

		if(data.ContainsKey("EnableSpellMission"))
		{
			GameSettings.SpellEnabledMission = data.GetInt("EnableSpellMission").Value;
		}
		
		if(data.ContainsKey("EnableReviveAdsMission"))
		{
			GameSettings.ReviveAdsEnabledMission = data.GetInt("EnableReviveAdsMission").Value;
		}
		
		if(data.ContainsKey("ReviveAdChance"))
		{
			GameSettings.ReviveAdChance = data.GetFloat("ReviveAdChance").Value;
		}

		if(data.ContainsKey("EnableSampleAdsMission"))
		{
			GameSettings.SampleAdsEnabledMission = data.GetInt("EnableSampleAdsMission").Value;
		}
		
		if(data.ContainsKey("SampleAdChance"))
		{
			GameSettings.SampleAdChance = data.GetFloat("SampleAdChance").Value;
		}
		
		if(data.ContainsKey("InterstitialFrequency"))
		{
			GameSettings.InterstitialFrequency = data.GetInt("InterstitialFrequency").Value;
		}
		
		if(data.ContainsKey("LikeAdChance"))
		{
			GameSettings.LikeAdChance = data.GetFloat("LikeAdChance").Value;
		}
		
		if(data.ContainsKey("LikeAdCap"))
		{
			GameSettings.LikeAdCap = data.GetInt("LikeAdCap").Value;
		}
		
		if(data.ContainsKey("LikeAdEnabledMission"))
		{
			GameSettings.LikeAdEnabledMission = data.GetInt("LikeAdEnabledMission").Value;
		}
		
		if(data.ContainsKey("LikeURL"))
		{
			GameSettings.LikeURL = data.GetString("LikeURL");
		}
		
		if(data.ContainsKey("SpellPiecesRequired"))
		{
			GameSettings.SpellPiecesRequired = data.GetInt("SpellPiecesRequired").Value;
		}
		
		if(data.ContainsKey("HelpURL"))
		{
			GameSettings.HelpURL = data.GetString("HelpURL");
		}
		
		if(data.ContainsKey("KandarianDaggerRechargeTime"))
		{
			GameSettings.KandarianDaggerRechargeTime = data.GetFloat("KandarianDaggerRechargeTime").Value;
		}
		
		if(data.ContainsKey("KandarianDaggerDischargeTime"))
		{
			GameSettings.KandarianDaggerDischargeTime = data.GetFloat("KandarianDaggerDischargeTime").Value;
		}
		
		if(data.ContainsKey("DefaultUnlockSubstituteReward"))
		{
			GameSettings.DefaultUnlockSubstituteReward = processReward(data.GetGSData("DefaultUnlockSubstituteReward"));
		}
		
		if(data.ContainsKey("DefaultLevelSubstituteReward"))
		{
			GameSettings.DefaultLevelSubstituteReward = processReward(data.GetGSData("DefaultLevelSubstituteReward"));
		}
		
		if(data.ContainsKey("WitchKillReward"))
		{
			GameSettings.WitchKillReward = data.GetInt("WitchKillReward").Value;
		}
		
		if(data.ContainsKey("DailyRewards"))
		{
			List<GSData> dailyRewardsData = data.GetGSDataList("DailyRewards");
			List<Reward> rewards = new List<Reward>();
			for (int i = 0; i < dailyRewardsData.Count; i++) 
			{
				rewards.Add(processReward(dailyRewardsData[i]));
			}

			GameSettings.DailyRewards = rewards.ToArray();
		}
		
		if(data.ContainsKey("DisplayCrosshair"))
		{
			GameSettings.DisplayCrosshair = data.GetBoolean("DisplayCrosshair").Value;
		}
		
		if(data.ContainsKey("CheckBufferSupport"))
		{
			GameSettings.CheckBufferSupport = data.GetBoolean("CheckBufferSupport").Value;
		}
		
		if(data.ContainsKey("ScheduledEnemyFreeZone"))
		{
			GameSettings.ScheduledEnemyFreeZone = data.GetInt("ScheduledEnemyFreeZone").Value;
		}
		
		if(data.ContainsKey("ScheduledEnemyBucketSize"))
		{
			GameSettings.ScheduledEnemyBucketSize = data.GetInt("ScheduledEnemyBucketSize").Value;
		}
		
		if(data.ContainsKey("ScheduledEnemySpawnDistance"))
		{
			GameSettings.ScheduledEnemySpawnDistance = data.GetInt("ScheduledEnemySpawnDistance").Value;
		}
		
		if(data.ContainsKey("ShowProfileOnUI"))
		{
			// Only 1 means true; any other number means false.
			GameSettings.ShowProfileOnUI = data.GetInt("ShowProfileOnUI").Value == 1 ? true : false;
		}
		
		if(data.ContainsKey("ShowProfileOnDeadite"))
		{
			GameSettings.ShowProfileOnDeadite = data.GetInt("ShowProfileOnDeadite").Value == 1 ? true : false;
		}
		
		if(data.ContainsKey("ShowNameOnDeadite"))
		{
			GameSettings.ShowNameOnDeadite = data.GetInt("ShowNameOnDeadite").Value == 1 ? true : false;
		}

		if(data.ContainsKey("FacebookDeaditeDebug"))
		{
			GameSettings.FacebookDeaditeDebug = data.GetInt("FacebookDeaditeDebug").Value == 1 ? true : false;
		}

		if(data.ContainsKey("FacebookDeaditeLevelPlay"))
		{
			GameSettings.FacebookDeaditeLevelPlay = data.GetInt("FacebookDeaditeLevelPlay").Value;
		}

		if(data.ContainsKey("FacebookDeaditeLevelSee"))
		{
			GameSettings.FacebookDeaditeLevelSee = data.GetInt("FacebookDeaditeLevelSee").Value;
		}

		if(data.ContainsKey("FacebookLoginReward"))
		{
			GameSettings.FacebookLoginReward = processReward(data.GetGSData("FacebookLoginReward"));
		}

		if(data.ContainsKey("FacebookInviteReward"))
		{
			GameSettings.FacebookInviteReward = processReward(data.GetGSData("FacebookInviteReward"));
		}

		if(data.ContainsKey("ScheduledEnemyPassReward"))
		{
			GameSettings.ScheduledEnemyPassReward = processReward(data.GetGSData("ScheduledEnemyPassReward"));
		}

		if(data.ContainsKey("ScheduledEnemyKillReward"))
		{
			GameSettings.ScheduledEnemyKillReward = processReward(data.GetGSData("ScheduledEnemyKillReward"));
		}
	}

	private Range processRange(GSData data, String key)
	{
		Range range;
		range = new Range();
		GSData rangeData = data.GetGSData(key);
		// The key must hold an object. A missing Min or Max is logged as a warning and keeps the
		// Range default.
		if(rangeData.ContainsKey("Min"))
		{
			range.Min = rangeData.GetFloat("Min").Value;
		}
		else
		{
			Debug.LogWarning ("Range does not contain a minimum");
		}
		
		if(rangeData.ContainsKey("Max"))
		{
			range.Max = rangeData.GetFloat("Max").Value;
		}
		else
		{
			Debug.LogWarning ("Range does not contain a maximum");
		}
		return range;
	}
	
	private Dictionary<int, Dictionary<int, List<GameplayChange>>> processGameplayConfiguration(GSData data)
	{
		// Keyed by set number, then by mission number, with each entry holding the list of changes
		// for that mission.
		Dictionary<int, Dictionary<int, List<GameplayChange>>> configurations = new Dictionary<int, Dictionary<int, List<GameplayChange>>>();

		foreach(KeyValuePair<string, object> pair in data.BaseData)
		{
			if(pair.Key == "version")
			{
				continue;
			}

			// The set being configured
			int set = int.Parse(pair.Key);

			// Whats the configuration for this set
			Dictionary<int, List<GameplayChange>> setConfigurations = null;

			// These keys are plain numbers, unlike the prefixed mission set keys.
			if(configurations.ContainsKey(set))
			{
				setConfigurations = configurations[set];
			}
			else
			{
				// Set doesn't already contain configurations
				setConfigurations = new Dictionary<int, List<GameplayChange>>();
				configurations.Add(set, setConfigurations);
			}

			// Contains missions
			GSData missions = pair.Value as GSData;

			foreach(KeyValuePair<string, object> missionPair in missions.BaseData)
			{
				// Mission keys are plain numbers too; any other key makes int.Parse throw.
				int mission = int.Parse(missionPair.Key);
				
				List<GameplayChange> missionConfigurations = null;
				
				if(setConfigurations.ContainsKey(mission))
				{
					missionConfigurations = setConfigurations[mission];
				}
				else
				{
					missionConfigurations = new List<GameplayChange>();
					setConfigurations.Add(mission, missionConfigurations);
				}

				// Contains the actual change, could be one or multiple
				GSData missionData = missionPair.Value as GSData;

				// Each recognised key adds one change, in the order of these checks, so one
				// mission can carry several changes.
				if(missionData.ContainsKey("EnvironmentName"))
				{
					// The setting to use
					EnvironmentChange change = new EnvironmentChange();
					change.Name = missionData.GetString("EnvironmentName");
					missionConfigurations.Add(change);
				}

				if(missionData.ContainsKey("DeaditeTypes"))
				{
					DeaditeTypesChange change = new DeaditeTypesChange();
					List<int> deaditeTypes = missionData.GetIntList("DeaditeTypes");
					change.DeaditeTypes = deaditeTypes.ToArray();
					missionConfigurations.Add(change);
				}

				if(missionData.ContainsKey("DeaditeCount"))
				{
					DeaditeCountChange change = new DeaditeCountChange();
					change.DeaditeCount = processRange(missionData, "DeaditeCount");
					missionConfigurations.Add(change);
				}

				if(missionData.ContainsKey("DeaditeSpeed"))
				{
					DeaditeSpeedChange change = new DeaditeSpeedChange();
					change.DeaditeSpeed = processRange(missionData, "DeaditeSpeed");
					missionConfigurations.Add(change);
				}

				if(missionData.ContainsKey("DeaditeAggressiveness"))
				{
					DeaditeAggressivenessChange change = new DeaditeAggressivenessChange();
					change.DeaditeAggressiveness = processRange(missionData, "DeaditeAggressiveness");
					missionConfigurations.Add(change);
				}

				if(missionData.ContainsKey("BlooddropRange"))
				{
					BlooddropRangeChange change = new BlooddropRangeChange();
					change.BlooddropRange = processRange(missionData, "BlooddropRange");
					missionConfigurations.Add(change);
				}

				if(missionData.ContainsKey("WeaponChance"))
				{
					WeaponChanceChange change = new WeaponChanceChange();
					change.WeaponChance = processRange(missionData, "WeaponChance");
					missionConfigurations.Add(change);
				}

				if(missionData.ContainsKey("AmmoChance"))
				{
					AmmoChanceChange change = new AmmoChanceChange();
					change.AmmoChance = processRange(missionData, "AmmoChance");
					missionConfigurations.Add(change);
				}

				if(missionData.ContainsKey("HealthChance"))
				{
					HealthChanceChange change = new HealthChanceChange();
					change.HealthChance = processRange(missionData, "HealthChance");
					missionConfigurations.Add(change);
				}

				if(missionData.ContainsKey("SpellpieceChance"))
				{
					SpellpieceChanceChange change = new SpellpieceChanceChange();
					change.SpellpieceChance = processRange(missionData, "SpellpieceChance");
					missionConfigurations.Add(change);
				}

				if(missionData.ContainsKey("SpeedMultiplier"))
				{
					SpeedMultiplierChange change = new SpeedMultiplierChange();
					// A value that can't be read as a number becomes 0.
					change.SpeedMultiplier = missionData.GetFloat("SpeedMultiplier") ?? 0.0f;
					missionConfigurations.Add(change);
				}

				if(missionData.ContainsKey("SpeedChange"))
				{
					SpeedChange change = new SpeedChange();
					change.SpeedOffset = missionData.GetFloat("SpeedChange") ?? 0.0f;
					missionConfigurations.Add(change);
				}

				if(missionData.ContainsKey("UrgentMusic"))
				{
					UrgentMusicChange change = new UrgentMusicChange();
					change.UrgentMusic = missionData.GetBoolean("UrgentMusic") ?? false;
					missionConfigurations.Add(change);
				}

				if(missionData.ContainsKey("WaterType"))
				{
					WaterTypeChange change = new WaterTypeChange();

					string wType = missionData.GetString("WaterType");

					// An unknown water type falls back to None with a warning.
					switch(wType)
					{
						case "None":
							change.Type = WaterType.None;
							break;
						case "Water":
							change.Type = WaterType.Water;
							break;
						case "Blood":
							change.Type = WaterType.Blood;
							break;
						default:
							change.Type = WaterType.None;
							Debug.LogWarning("Unknown water type specified");
							break;
					}

					missionConfigurations.Add(change);
				}
			}
		}

		return configurations;
	}
	
	private void onScriptMessage(GameSparks.Api.Messages.ScriptMessage message)
	{
		// Appended in arrival order; this handler is subscribed once, in startGameSparks.
		Messages.Add(message);
	}

	private void saveGSData(GSData data, int version, string filename)
	{
		// Serialize the data and store it together with a hash of its content
		string json = data.JSON;

		// The file layout is a 4-byte hash, a 4-byte version, a 4-byte content length, then the
		// JSON as UTF-8 bytes. readGSData reads them back in the same order.
		string path = Path.Combine(Application.persistentDataPath, filename); 

		// UTF-8 without a byte order mark, so the hashed bytes are exactly the JSON text.
		byte[] content = new UTF8Encoding(false).GetBytes(json);

		// Calculate the hash
		uint hash = XXHash.XXH32(content, (uint)version);

		// The hash is seeded with the version, which ties the two together: a changed version or
		// changed content fails the check on read.
		using (FileStream file = File.OpenWrite(path))
		{
			using (BinaryWriter writer = new BinaryWriter(file))
			{
				// Hash/Version -> Content
				writer.Write(hash);
				writer.Write(version);
				writer.Write(content.Length);
				writer.Write(content);
			}
		}
	}
	
	private GSData readGSData(string filename)
	{
		string path = Path.Combine(Application.persistentDataPath, filename); 

		// Zero defaults mean a file that can't be read leaves the checks below false.
		uint hash = 0;
		int version = 0;
		byte[] content = null;

		if(File.Exists(path))
		{
			try
			{
				using (FileStream file = File.OpenRead(path))
				{
					if(file != null)
					{
						using (BinaryReader reader = new BinaryReader(file))
						{
							hash = reader.ReadUInt32();
							version = reader.ReadInt32();
							int length = reader.ReadInt32();
							// ReadBytes can return fewer bytes than the length on a short file;
							// the hash check then fails.
							content = reader.ReadBytes(length);
						}
					}
					else
					{
						Debug.LogError ("Couldn't open file for reading, even though it exists: " + path);
					}
				}

				// A stored hash or version of 0 is rejected, so such a file is deleted and treated
				// as absent.
				if(content != null && hash != 0 && version != 0)
				{
					// Verify that the hash is valid
					uint parsedHash = XXHash.XXH32(content, (uint)version);
					// The hash is recomputed with the stored version as seed, matching saveGSData.
					if(parsedHash == hash)
					{
						// Get our content back
						string json = Encoding.UTF8.GetString(content);
						
						// Parse the file as JSON
						var cacheData = (Dictionary<string, object>)GameSparks.Core.GSJson.From(json);
						if(cacheData != null)
						{
							// Wrap it as a GSData object
							return new GSData(cacheData);
						}
						else
						{
							Debug.LogError ("Failed to parse Json: " + json);
						}
					}
					else
					{
						Debug.LogError("Failed to read file: " + filename + " Version: " + version + " Calculated hash: " + parsedHash + " Expected hash: " + hash);
					}
				}
			}
			catch(Exception e)
			{
				// Read and parse errors, such as a truncated header or JSON that isn't an object,
				// land here and fall through to deletion.
				Debug.LogError("Failed to parse cache file. Modified? " + e.Message);
			}
		}
		else
		{
			Debug.Log ("No cache file for: " + filename);
		}

		// Something went wrong with the cache, so delete the file
		if(File.Exists(path))
		{
			// Reached on every failure, including when no file exists. A valid file has already
			// been returned above and is never deleted.
			File.Delete(path);
		}

		return null;
	}
}
