// Engine stand-in: Assertions and SocialPlatforms are only imported.
namespace UnityEngine.Assertions
{
	public static class Assert
	{
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement
	{
	}
}
