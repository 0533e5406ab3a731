/*
 * A named shop category listing the ids of its items.
 */
using System.Collections.Generic;

[System.Serializable]
public class ShopCategoryDefinition
{
	public string Name;
	public List<string> ItemIds = new List<string>();
}
