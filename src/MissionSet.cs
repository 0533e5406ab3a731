/// <summary>
/// Groups a set's missions with one reward. Process passes a run's distance, time and kill counts
/// to each mission, and IsComplete is true only when every mission reports Accomplished.
/// </summary>
public class MissionSet
{
    public int Set;
	public Mission[] Missions;
	public Reward Reward;
	public bool RewardCollected;
	
	// Totals for all missions
	public int TotalTime;
	public int TotalDistance;
	public int TotalKills;
	public int TotalBruteKills;
	public int TotalBlood;
	
	public void Process(int distance, int time, int numKills, int numBruteKills, bool ignoreAlways)
	{
		foreach(Mission mission in Missions)
		{
			// With ignoreAlways set, missions of type Always get no progress from this run.
			if(ignoreAlways && mission.Type == MissionType.Always)
				continue;
			
			mission.Process(distance, time, numKills, numBruteKills);
		}
	}

	public bool IsComplete
	{
		get 
		{
			// An empty Missions array yields true, since the loop never finds an unaccomplished
			// mission.
			foreach(Mission mission in Missions)
			{
				if(!mission.Accomplished)
					return false;
			}

			return true;
		}
	}

	public void CollectReward()
	{
		if(!IsComplete)
			return;
	}
}
