/// <summary>
/// The two currencies a player holds: blood and tokens.
/// </summary>
public enum CurrencyType
{
	Blood, Tokens
}
