// Library replacement: MiniJSON, parsing as GSJson does (System.Text.Json into Dictionary, List, long, double, string, bool and null).
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}
			try
			{
				return GameSparks.Core.GSJson.From(json);
			}
			catch (JsonException)
			{
				return null;
			}
		}
	}
}
