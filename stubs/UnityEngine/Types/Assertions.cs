// Engine stand-in: assertions log an error on failure and throw nothing; SocialPlatforms is only imported.
namespace UnityEngine.Assertions
{
	public static class Assert
	{
		public static void IsTrue(bool condition, string message = null)
		{
			if (!condition)
				Debug.LogError("Assertion failed" + (message != null ? ": " + message : ""));
		}

		public static void IsNotNull(object value, string message = null)
		{
			IsTrue(value != null && !(value is Object && !(Object)value), message);
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement
	{
	}
}
