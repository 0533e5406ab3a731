/*
 * Blood currency: its static constructor sets the inherited currencyName to Blood.
 */
using UnityEngine;

public class Blood : Currency
{
	static Blood()
	{
		currencyName = "Blood";
	}
}
