/*
 * Shows a friend's avatar, name and reward marker when an activate message arrives, and clears
 * them on a deactivate message or when disabled. The avatar loads in a coroutine through a cached
 * download keyed by the Facebook id, so the picture appears only after it has loaded. clear
 * destroys the previous texture, so showing another friend does not keep the old texture alive.
 */
using UnityEngine;
using UnityEngine.UI;

public class FacebookDeadite : UFPSBehaviour
{
	public RawImage ProfileImage;
	public Text ProfileName;
    public Image RewardIndicator;

    void Awake()
    {
		register = true;	// we want to receive messages from UI navigation

        clear();
    }

    public override void  OnDisable()
    {
        clear();
        base.OnDisable();
    }

	protected virtual void OnMessage_ActivateScheduledFriend(GameFriend friend)
	{
        if (GameSettings.ShowProfileOnUI)
        {
            // don't show profile until loaded
            ProfileImage.gameObject.SetActive(false);
            StartCoroutine(showAvatar(friend.AvatarUrl, friend.FacebookId + ".png"));

            if (!string.IsNullOrEmpty(friend.DisplayName))
            {
                ProfileName.text = friend.DisplayName;
                ProfileName.gameObject.SetActive(true);
            }

            RewardIndicator.gameObject.SetActive(friend.Rewarded);
        }
	}

	protected virtual void OnMessage_DeactivateScheduledFriend()
	{
		// Stopping the coroutines first keeps a pending avatar download from showing a picture
		// after the fields have been cleared.
		StopAllCoroutines();
		clear();

	}

    private void clear()
    {
        ProfileImage.gameObject.SetActive(false);
        ProfileName.gameObject.SetActive(false);
        RewardIndicator.gameObject.SetActive(false);

        //clean up old texture.
        Texture t = ProfileImage.texture;
        ProfileImage.texture = null;
        if (t != null)
        {
            Destroy(t);
        }
    }

	private System.Collections.IEnumerator showAvatar(string url, string fileName)
	{
		using (WWW www = Utilities.getCachedWWW(url, fileName))
		{
			yield return www;

			if (string.IsNullOrEmpty(www.error))
			{
				ProfileImage.texture = www.textureNonReadable;
                ProfileImage.gameObject.SetActive(true);

			}
		}
	}

    void Update()
    {
        // Pressing F logs the handler and the scheduled enemies, then sends the first scheduled
        // enemy as an activate message.
        if (Input.GetKeyDown(KeyCode.F))
        {
            Debug.Log(eventHandler);
            Debug.Log(eventHandler.ActivateScheduledFriend);
            Debug.Log(RunningGame.state.ScheduledEnemies);
            Debug.Log(RunningGame.state.ScheduledEnemies[0].DisplayName);
            eventHandler.ActivateScheduledFriend.Send(RunningGame.state.ScheduledEnemies[0]);
        }
    }
}
