// Engine stand-in: layer names and masks, with the game's fixed layer table.
namespace UnityEngine
{
	public struct LayerMask
	{
		/// <summary>
		/// Layer names come from this fixed table, not from project settings as in Unity.
		/// </summary>
		static readonly string[] names = {
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Player", "Trees", "Terrain", "JumpableObstacles", "Obstacles", "Target", "Enemies", "ProximitySensor",
			"ProximityTrigger", "BlockTarget", "HideTarget", "BreakableTarget" };

		int m_Mask;

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int mask) { return new LayerMask { m_Mask = mask }; }

		public static int NameToLayer(string layerName)
		{
			return string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(names, layerName);
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames)
			{
				int l = NameToLayer(n);
				if (l >= 0)
					mask |= 1 << l;
			}
			return mask;
		}
	}
}
