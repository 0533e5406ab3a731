// Service stand-in: UTNotifications; registers a local push id kept in the data folder, keeps the rest as state.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace UTNotifications
{
	public class ReceivedNotification
	{
		public string title;
		public string text;
		public int id;
		public IDictionary<string, string> userData;
		public string notificationProfile;
		public int badgeNumber;
	}

	public class Manager
	{
		static Manager instance;
		public static Manager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new Manager();
				}
				return instance;
			}
		}

		public event Action<string, string> OnSendRegistrationId;
		public event Action<ReceivedNotification> OnNotificationClicked;
		public event Action<IList<ReceivedNotification>> OnNotificationsReceived;

		int badge;
		bool notificationsEnabled = true;
		HashSet<int> pending = new HashSet<int>();

		public bool Initialize(bool willHandleReceivedNotifications)
		{
			// A random id saved once in the data folder is reported as the FCM id, while the
			// library hands over a token from the push service.
			string path = Path.Combine(Application.persistentDataPath, "push_registration_id");
			if (!File.Exists(path))
			{
				Directory.CreateDirectory(Application.persistentDataPath);
				File.WriteAllText(path, Guid.NewGuid().ToString("N"));
			}
			if (OnSendRegistrationId != null)
			{
				OnSendRegistrationId("FCM", File.ReadAllText(path).Trim());
			}
			return true;
		}

		public void SetBadge(int badgeNumber)
		{
			badge = badgeNumber;
		}

		public int GetBadge()
		{
			return badge;
		}

		/// <summary>
		/// Only records the id; nothing is displayed, unlike the library.
		/// </summary>
		public void PostLocalNotification(string title, string text, int id, IDictionary<string, string> userData = null)
		{
			pending.Add(id);
		}

		public void ScheduleNotification(int triggerInSeconds, string title, string text, int id, IDictionary<string, string> userData = null)
		{
			pending.Add(id);
		}

		public void ScheduleNotificationRepeating(DateTime firstTriggerDateTime, int intervalSeconds, string title, string text, int id, IDictionary<string, string> userData = null)
		{
			pending.Add(id);
		}

		public void CancelNotification(int id)
		{
			pending.Remove(id);
		}

		public void CancelAllNotifications()
		{
			pending.Clear();
		}

		public void HideNotification(int id)
		{
		}

		public void HideAllNotifications()
		{
		}

		public void SetNotificationsEnabled(bool enabled)
		{
			notificationsEnabled = enabled;
		}
	}
}
