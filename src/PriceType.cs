/// <summary>
/// Ways a price can be paid: currencies, real money or ads.
/// </summary>
public enum PriceType
{
	Blood, Tokens, Money, PaymentAd, SampleAd
}
