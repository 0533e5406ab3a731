/*
 * Connects the UTNotifications manager to the game. Start keeps this object alive across scenes
 * and subscribes to registration, click and receive events, and initialization waits until
 * GameAccount raises OnReady. Registration ids are mapped to a device OS string and sent to
 * GameSparks as a push registration. Received notifications are logged and kept in a list that
 * CancelAll and HideAll clear.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UTNotifications;

public class NotificationsManager : MonoBehaviour 
{
	/// <summary>
	/// Fixed ids let the cancel and hide calls target the notification that was posted or
	/// scheduled; CancelRepeatingScheduledNotification cancels RepeatingNotificationId.
	/// </summary>
	protected const int LocalNotificationId = 1;
	protected const int ScheduledNotificationId = 2;
	protected const int RepeatingNotificationId = 3;
	
	private List<ReceivedNotification> m_receivedNotifications = new List<ReceivedNotification>();	

	public void Start()
	{
		DontDestroyOnLoad(gameObject);
		
		Manager notifications = Manager.Instance;			
		notifications.OnSendRegistrationId += SendRegistrationId;				
		notifications.OnNotificationClicked += OnNotificationClicked;
		notifications.OnNotificationsReceived += OnNotificationsReceived;
		// Manager initialization runs only after GameAccount raises OnReady, through onReady.
		GameAccount.OnReady += onReady;
	}

	private void onReady()
	{
		Initialize();
	}

	protected void Initialize()
	{		
		Manager notifications = Manager.Instance;		
		// The returned flag is only logged; the badge is cleared whatever its value.
		bool initialized = notifications.Initialize (true);

		Debug.Log ("Notifications Initialized: " + initialized);		

		// Clearing the badge
		notifications.SetBadge (0);
	}

	protected void CreateLocalNotification()
	{	
		Dictionary<string, string> options = new Dictionary<string, string> ();
		options.Add ("user", "data");

		// sending a local notification with id 1, includes sound and vibration		
		Manager.Instance.PostLocalNotification("Local", "Notification", LocalNotificationId, options);
	}

	protected void CreateScheduledNotifications()
	{		
		// Schedules a one-off notification and a repeating one under separate ids; the repeating
		// one first fires five seconds from now and carries an image_url option.
		Manager.Instance.ScheduleNotification(15, "Scheduled", "Notification", ScheduledNotificationId);

		Dictionary<string, string> options = new Dictionary<string, string> ();		
		options.Add ("image_url", "http://thecatapi.com/api/images/get?format=src&type=png&size=med");		
		Manager.Instance.ScheduleNotificationRepeating(DateTime.Now.AddSeconds(5), 25, "Scheduled Repeating", "Notification", RepeatingNotificationId, options);				
	}

	protected void CancelRepeatingScheduledNotification()
	{		
		Manager.Instance.CancelNotification (RepeatingNotificationId);
	}

	protected void IncrementBadge()
	{
		// The badge count is read back from the manager each time rather than tracked here.
		Manager.Instance.SetBadge (Manager.Instance.GetBadge () + 1);
	}

	protected void CancelAll()
	{
		Manager.Instance.CancelAllNotifications ();
		Manager.Instance.SetBadge (0);
		// Clearing the local list keeps it in step with the notifications just cancelled.
		m_receivedNotifications.Clear ();
	}

	protected void SetNotificationsEnabled(bool enabled)
	{
		Manager.Instance.SetNotificationsEnabled (enabled);
	}

	protected void HideNotification(int id)
	{
		Manager.Instance.HideNotification (id);
	}

	protected void HideAll()
	{
		Manager.Instance.HideAllNotifications ();
		m_receivedNotifications.Clear ();
	}
		
	protected void SendRegistrationId(String providerName, String registrationId)
	{				
		string deviceOS = string.Empty;
		// An unmatched provider name leaves deviceOS empty, and the request is still sent with
		// that empty value.
		switch (providerName) {
		case "APNS":
			deviceOS = "IOS";
			break;
		case "FCM":
			deviceOS = "ANDROID";
			break;
		case "ADM":
			deviceOS = "KINDLE";
			break;
		case "WNS":
			deviceOS = "WP8";
			break;
		}
				
		Debug.Log ("Registring for push notifications for " + providerName + "-" + deviceOS + ", id: " + registrationId);
				
		// SetDeviceOS comes from MyPushRegistrationRequest and returns the base request type, so
		// the remaining setters chain on PushRegistrationRequest.
		new MyPushRegistrationRequest()
			.SetDeviceOS(deviceOS)
			.SetPushId(registrationId)
			.Send((response) => {
				// Only the id from the response is logged.
				Debug.Log ("Registred for push notifications: " + response.RegistrationId);
			});
	}

	protected void OnNotificationClicked(ReceivedNotification notification)
	{		
		Debug.Log ("Clicked on Notification: " + notificationDescription (notification));
	}

	protected void OnNotificationsReceived(IList<UTNotifications.ReceivedNotification> receivedNotifications)
	{
		foreach (ReceivedNotification notification in receivedNotifications) {
			Debug.Log ("Received Notification: " + notificationDescription (notification));
		}
				
		// The whole batch is appended after logging, so the list grows until CancelAll or HideAll
		// clears it.
		m_receivedNotifications.AddRange (receivedNotifications);
	}	
		
	private string notificationDescription(ReceivedNotification notification)
	{
		StringBuilder stringBuilder = new StringBuilder ();
		stringBuilder.Append ("title: ").AppendLine (notification.title);
		stringBuilder.Append ("text: ").AppendLine (notification.text);
		stringBuilder.Append ("id: ").AppendLine (notification.id.ToString());
		stringBuilder.Append ("profile: ").AppendLine (notification.notificationProfile);
		stringBuilder.Append ("badge: ").AppendLine (notification.badgeNumber.ToString());
		// User data lines are added only when the dictionary is non-null and non-empty, each
		// indented with a tab.
		if (notification.userData != null && notification.userData.Count > 0) {
			stringBuilder.AppendLine ("user data:");
			foreach (KeyValuePair<string, string> pair in notification.userData) {
				stringBuilder.Append ("\t").Append (pair.Key).Append (": ").AppendLine (pair.Value);					
			}
		}
		return stringBuilder.ToString ();
	}	
}
