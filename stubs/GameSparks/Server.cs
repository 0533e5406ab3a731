// Backend stand-in: the game's GameSparks server, in process, keeping its players in one JSON file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GameSparks.Core;
using GameSparks.Api.Messages;
using UnityEngine;

namespace GameSparks
{
	public static class Server
	{
		static string currentPlayer;
		static HashSet<string> delivered = new HashSet<string>();
		static List<Dictionary<string, object>> outbox = new List<Dictionary<string, object>>();
		static readonly string[] hidden = { "deviceId", "facebookId", "displayName", "messages", "pushId", "lastRewardDay", "scores", "lastMission" };
		static readonly string[] totals = { "totalDistance", "totalTime", "totalKills", "totalBruteKills", "totalBlood" };
		static readonly string[] fields = { "distance", "time", "enemiesKilled", "bruteEnemiesKilled", "bloodCollected" };

		static string storePath
		{
			get { return Environment.GetEnvironmentVariable("GAMESPARKS_STORE") ?? Path.Combine(Application.persistentDataPath, "gamesparks.json"); }
		}

		static Dictionary<string, object> content(string name)
		{
			return (Dictionary<string, object>)GSJson.From(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", name + ".json")));
		}

		static Dictionary<string, object> obj(Dictionary<string, object> d, string key)
		{
			if (!(d.ContainsKey(key) && d[key] is Dictionary<string, object>))
			{
				d[key] = new Dictionary<string, object>();
			}
			return (Dictionary<string, object>)d[key];
		}

		static long num(Dictionary<string, object> d, string key)
		{
			return d.ContainsKey(key) && d[key] != null ? Convert.ToInt64(d[key], CultureInfo.InvariantCulture) : 0;
		}

		static bool flag(Dictionary<string, object> d, string key)
		{
			return d.ContainsKey(key) && true.Equals(d[key]);
		}

		static string str(Dictionary<string, object> d, string key)
		{
			return d.ContainsKey(key) ? d[key] as string : null;
		}

		static string newId()
		{
			return Guid.NewGuid().ToString("N").Substring(0, 24);
		}

		static Dictionary<string, object> newPlayer(Dictionary<string, object> players)
		{
			Dictionary<string, object> player = content("player");
			player["displayName"] = "Player";
			players[currentPlayer = newId()] = player;
			return player;
		}

		public static Dictionary<string, object> Handle(Dictionary<string, object> request)
		{
			string path = storePath;
			Dictionary<string, object> store = File.Exists(path) ? (Dictionary<string, object>)GSJson.From(File.ReadAllText(path)) : new Dictionary<string, object>();
			Dictionary<string, object> players = obj(store, "players");
			string type = ((string)request["@class"]).Substring(1);
			if (type.StartsWith("Log"))
			{
				type = str(request, "eventKey");
			}
			Dictionary<string, object> player = currentPlayer != null && players.ContainsKey(currentPlayer) ? (Dictionary<string, object>)players[currentPlayer] : null;
			Dictionary<string, object> response = new Dictionary<string, object>();
			Dictionary<string, object> script = new Dictionary<string, object>();
			response["@class"] = "." + type.Replace("Request", "Response");
			if (player == null && type != "DeviceAuthenticationRequest" && type != "FacebookConnectRequest")
			{
				response["error"] = new Dictionary<string, object> { { "authentication", "NOTAUTHORIZED" } };
				return response;
			}
			switch (type)
			{
				case "DeviceAuthenticationRequest":
				{
					string device = str(request, "deviceId");
					currentPlayer = players.Keys.FirstOrDefault(id => str((Dictionary<string, object>)players[id], "deviceId") == device);
					response["newPlayer"] = currentPlayer == null;
					player = currentPlayer == null ? newPlayer(players) : (Dictionary<string, object>)players[currentPlayer];
					player["deviceId"] = device;
					authenticated(response, player);
					break;
				}
				case "FacebookConnectRequest":
				{
					// The GameSparks service checks the access token with Facebook, but this stub
					// checks nothing and reads the token itself, split on '|'. With two or more
					// pieces, the second is the Facebook id, and the third becomes the display
					// name when syncDisplayName is set, so "x|42|Ann" gives id 42 and name Ann. A
					// token with no '|' is used whole as the id.
					string[] token = (str(request, "accessToken") ?? "").Split('|');
					string fbId = token.Length > 1 ? token[1] : token[0];
					string owner = players.Keys.FirstOrDefault(id => str((Dictionary<string, object>)players[id], "facebookId") == fbId);
					response["newPlayer"] = false;
					if (owner != null)
					{
						player = (Dictionary<string, object>)players[currentPlayer = owner];
					}
					else if (player == null || flag(request, "doNotLinkToCurrentPlayer"))
					{
						player = newPlayer(players);
						response["newPlayer"] = true;
					}
					player["facebookId"] = fbId;
					if (token.Length > 2 && flag(request, "syncDisplayName"))
					{
						player["displayName"] = token[2];
					}
					authenticated(response, player);
					break;
				}
				case "AccountDetailsRequest":
					response["userId"] = currentPlayer;
					response["displayName"] = player["displayName"];
					response["externalIds"] = externalIds(player);
					break;
				case "requestPlayerData":
					requestPlayerData(request, player, script);
					break;
				case "updateProperties":
				{
					List<object> paths = (List<object>)obj(request, "paths")["stringArray"];
					List<object> values = (List<object>)obj(request, "values")["intArray"];
					for (int i = 0; i < paths.Count; i++)
					{
						string[] keys = ((string)paths[i]).Split('.');
						Dictionary<string, object> d = player;
						for (int k = 0; k < keys.Length - 1; k++)
						{
							d = obj(d, keys[k]);
						}
						d[keys[keys.Length - 1]] = values[i];
					}
					script["blood"] = player["blood"] = num(player, "blood") - num(request, "bloodOffset");
					script["tokens"] = player["tokens"] = num(player, "tokens") - num(request, "tokenOffset");
					break;
				}
				case "postResults":
				{
					long mission = num(request, "mission") + 1;
					Dictionary<string, object> set = obj(obj(player, "missionStates"), "M" + mission);
					for (int i = 0; i < totals.Length; i++)
					{
						player[totals[i]] = num(player, totals[i]) + num(request, fields[i]);
						set[totals[i]] = num(set, totals[i]) + num(request, fields[i]);
					}
					player["lastMission"] = mission;
					long distance = num(request, "distance");
					Dictionary<string, object> scores = obj(player, "scores");
					scores["distanceAllTime"] = Math.Max(num(scores, "distanceAllTime"), distance);
					string week = thisWeek();
					scores["distanceLastWeek"] = str(scores, "week") == week ? Math.Max(num(scores, "distanceLastWeek"), distance) : distance;
					scores["week"] = week;
					break;
				}
				case "resetPlayerData":
				{
					Dictionary<string, object> fresh = content("player");
					foreach (string key in hidden.Where(k => k != "scores" && player.ContainsKey(k)))
					{
						fresh[key] = player[key];
					}
					players[currentPlayer] = fresh;
					break;
				}
				case "NotifyPlayer":
				{
					string target = str(request, "targetPlayer");
					if (target == null || !players.ContainsKey(target))
					{
						response["error"] = new Dictionary<string, object> { { "targetPlayer", "INVALID" } };
						break;
					}
					Dictionary<string, object> data = request.Where(p => p.Key != "@class" && p.Key != "eventKey" && p.Key != "targetPlayer").ToDictionary(p => p.Key, p => p.Value);
					Dictionary<string, object> message = new Dictionary<string, object> { { "messageId", newId() }, { "extCode", str(request, "notificationType") }, { "data", data } };
					Dictionary<string, object> targetPlayer = (Dictionary<string, object>)players[target];
					if (!(targetPlayer.ContainsKey("messages") && targetPlayer["messages"] is List<object>))
					{
						targetPlayer["messages"] = new List<object>();
					}
					((List<object>)targetPlayer["messages"]).Add(message);
					break;
				}
				case "DismissMessageRequest":
					if (player.ContainsKey("messages"))
					{
						((List<object>)player["messages"]).RemoveAll(m => str((Dictionary<string, object>)m, "messageId") == str(request, "messageId"));
					}
					break;
				case "ListGameFriendsRequest":
				{
					Dictionary<string, object> friendData = new Dictionary<string, object>();
					List<object> friends = new List<object>();
					foreach (string id in players.Keys.Where(id => id != currentPlayer && str((Dictionary<string, object>)players[id], "facebookId") != null))
					{
						Dictionary<string, object> friend = (Dictionary<string, object>)players[id];
						friends.Add(new Dictionary<string, object> { { "id", id }, { "displayName", friend["displayName"] }, { "externalIds", externalIds(friend) } });
						friendData[id] = new Dictionary<string, object> { { "gender", str(friend, "Gender") }, { "locale", str(friend, "Locale") }, { "timezone", friend.ContainsKey("Timezone") ? friend["Timezone"] : 0 }, { "distance", num(obj(friend, "scores"), "distanceAllTime") }, { "lastMission", friend.ContainsKey("lastMission") ? num(friend, "lastMission") : 1 } };
					}
					response["friends"] = friends;
					script["friendData"] = friendData;
					break;
				}
				case "LeaderboardDataRequest":
				case "AroundMeLeaderboardRequest":
				{
					List<Dictionary<string, object>> board = leaderboard(players, str(request, "leaderboardShortCode"), flag(request, "social"));
					int count = request.ContainsKey("entryCount") ? (int)num(request, "entryCount") : board.Count;
					int start = (int)num(request, "offset");
					if (type == "AroundMeLeaderboardRequest")
					{
						start = Math.Max(0, board.FindIndex(e => (string)e["userId"] == currentPlayer) - count / 2);
					}
					response["leaderboardShortCode"] = request["leaderboardShortCode"];
					response["data"] = board.Skip(start).Take(count).Cast<object>().ToList();
					break;
				}
				case "GetLeaderboardEntriesRequest":
				{
					foreach (object name in (List<object>)request["leaderboards"])
					{
						Dictionary<string, object> entry = leaderboard(players, (string)name, flag(request, "social")).FirstOrDefault(e => (string)e["userId"] == currentPlayer);
						if (entry != null)
						{
							response[(string)name] = entry;
						}
					}
					break;
				}
				// GameSparks registers the device token for push notifications, but this stub only
				// stores it on the player, returns a random id and sends no push.
				case "PushRegistrationRequest":
					player["pushId"] = request["pushId"];
					response["registrationId"] = newId();
					break;
				default:
					response["error"] = new Dictionary<string, object> { { "error", "UNRECOGNISED " + type } };
					break;
			}
			if (script.Count > 0)
			{
				response["scriptData"] = script;
			}
			if (currentPlayer != null && players.ContainsKey(currentPlayer) && ((Dictionary<string, object>)players[currentPlayer]).ContainsKey("messages"))
			{
				outbox.AddRange(((List<object>)((Dictionary<string, object>)players[currentPlayer])["messages"]).Cast<Dictionary<string, object>>().Where(m => !delivered.Contains(str(m, "messageId"))));
			}
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllText(path, GSJson.To(store));
			return response;
		}

		// Hands the signed-in player's undelivered messages to ScriptMessage.Listener.
		public static void DeliverMessages()
		{
			foreach (Dictionary<string, object> message in outbox)
			{
				if (delivered.Add(str(message, "messageId")) && ScriptMessage.Listener != null)
				{
					ScriptMessage.Listener(new ScriptMessage(new GSData(message)));
				}
			}
			outbox.Clear();
		}

		static void authenticated(Dictionary<string, object> response, Dictionary<string, object> player)
		{
			response["@class"] = ".AuthenticationResponse";
			response["userId"] = currentPlayer;
			response["displayName"] = player["displayName"];
		}

		static Dictionary<string, object> externalIds(Dictionary<string, object> player)
		{
			Dictionary<string, object> ids = new Dictionary<string, object>();
			if (str(player, "facebookId") != null)
			{
				ids["FB"] = player["facebookId"];
			}
			return ids;
		}

		static string thisWeek()
		{
			DateTime now = DateTime.Now;
			return now.Year + "-" + CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(now, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
		}

		static List<Dictionary<string, object>> leaderboard(Dictionary<string, object> players, string name, bool social)
		{
			List<Dictionary<string, object>> board = new List<Dictionary<string, object>>();
			foreach (string id in players.Keys)
			{
				Dictionary<string, object> player = (Dictionary<string, object>)players[id];
				Dictionary<string, object> scores = obj(player, "scores");
				if (!scores.ContainsKey(name) || (name == "distanceLastWeek" && str(scores, "week") != thisWeek()) || (social && id != currentPlayer && str(player, "facebookId") == null))
				{
					continue;
				}
				board.Add(new Dictionary<string, object> { { "userId", id }, { "userName", player["displayName"] }, { "distance", num(scores, name) }, { "MAX-distance", num(scores, name) }, { "externalIds", externalIds(player) } });
			}
			board = board.OrderByDescending(e => (long)e["distance"]).ToList();
			for (int i = 0; i < board.Count; i++)
			{
				board[i]["rank"] = (long)(i + 1);
			}
			return board;
		}

		static void requestPlayerData(Dictionary<string, object> request, Dictionary<string, object> player, Dictionary<string, object> script)
		{
			string today = DateTime.Now.ToString("yyyy-MM-dd");
			if (str(player, "lastRewardDay") != today)
			{
				player["consecutiveDailyRewards"] = str(player, "lastRewardDay") == DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") ? num(player, "consecutiveDailyRewards") + 1 : 1;
				player["dailyRewardAvailable"] = 1;
				player["lastRewardDay"] = today;
			}
			foreach (string name in new string[] { "items", "missions", "gameplay", "settings" })
			{
				Dictionary<string, object> data = content(name);
				if (num(data, "version") > num(request, name + "Version"))
				{
					script[name] = data;
				}
			}
			foreach (KeyValuePair<string, object> pair in player.Where(p => !hidden.Contains(p.Key)))
			{
				script[pair.Key] = pair.Value;
			}
		}
	}
}
