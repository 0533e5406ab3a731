// Replacement for UFPS: time scale, maths and object helpers.
using UnityEngine;

public static class vp_TimeUtility
{
	static bool paused;
	static float timeScaleBeforePause = 1f;

	public static float TimeScale
	{
		get { return Time.timeScale; }
		set { Time.timeScale = value; }
	}

	// the fixed step relative to the default 0.02 s
	public static float AdjustedTimeScale { get { return Time.fixedDeltaTime / 0.02f; } }

	public static bool Paused
	{
		get { return paused; }
		set
		{
			if (value == paused)
				return;
			paused = value;
			if (value)
				timeScaleBeforePause = Time.timeScale;
			Time.timeScale = value ? 0f : timeScaleBeforePause;
		}
	}

	// one step of the time scale toward the target; nothing while paused
	public static void FadeTimeScale(float target, float speed)
	{
		if (!paused)
			TimeScale = Mathf.MoveTowards(TimeScale, target, speed);
	}
}

/// <summary>
/// Any NaN component makes these stubs return the whole previous value, unlike UFPS, which replaces
/// only the NaN components from the previous one.
/// </summary>
public static class vp_MathUtility
{
	public static Vector2 NaNSafeVector2(Vector2 vector, Vector2 prevVector)
	{
		return float.IsNaN(vector.x) || float.IsNaN(vector.y) ? prevVector : vector;
	}

	public static Vector3 NaNSafeVector3(Vector3 vector, Vector3 prevVector)
	{
		return float.IsNaN(vector.x) || float.IsNaN(vector.y) || float.IsNaN(vector.z) ? prevVector : vector;
	}

	public static Quaternion NaNSafeQuaternion(Quaternion quaternion, Quaternion prevQuaternion)
	{
		return float.IsNaN(quaternion.x) || float.IsNaN(quaternion.y) || float.IsNaN(quaternion.z) || float.IsNaN(quaternion.w) ? prevQuaternion : quaternion;
	}
}

public static class vp_Utility
{
	public static bool IsActive(GameObject obj)
	{
		return obj != null && obj.activeInHierarchy;
	}
}
