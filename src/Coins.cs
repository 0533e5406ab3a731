/*
 * Coins currency: its static constructor sets the inherited currencyName to Coins.
 */
using UnityEngine;

public class Coins : Currency
{
	static Coins()
	{
		currencyName = "Coins";
	}
}
