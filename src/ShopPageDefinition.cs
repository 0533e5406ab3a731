/*
 * A titled shop page made up of item categories.
 */
using System.Collections.Generic;

[System.Serializable]
public class ShopPageDefinition
{
	public string Title;
	public List<ShopCategoryDefinition> Categories = new List<ShopCategoryDefinition>();
}
