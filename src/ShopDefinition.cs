/*
 * An asset describing the shop as an ordered list of pages.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopDefinition : ScriptableObject
{
	public List<ShopPageDefinition> Pages = new List<ShopPageDefinition>();
}
