/*
 * Shows the mission time as minutes and seconds. The label is hidden for untimed missions.
 */
using UnityEngine.UI;

public class TimeLabel : UFPSBehaviour
{
	private Text label;

	RunningGameState state;
	RunningGameState gameState
	{
		get
		{
			if (state == null)
				state = RunningGame.state;

			return state;
		}
	}

	void Awake()
	{
		label = GetComponent<Text>();
		label.text = "0";
	}

	public void Update()
	{
		bool timedMission = MissionManager.TimedMission();
		label.enabled = timedMission;

		if (timedMission && gameState != null)
		{
			// The value is treated as whole seconds. For example, 125 gives 2 and 5, shown as
			// "2m5s", with each unit letter drawn smaller and seconds not zero-padded.
			int totalSeconds = MissionManager.MissionTime();
			int minutes = totalSeconds / 60;
			int seconds = totalSeconds - (minutes * 60);
			label.text = string.Format("{0}<size=80>m</size>{1}<size=80>s</size>", minutes, seconds);
		}
	}
}
