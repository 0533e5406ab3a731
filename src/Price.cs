/*
 * Describes a cost as a type plus a quantity string and turns it into currency amounts or a
 * display key. Only Blood and Tokens count as currency, and DeltaCurrency parses Quantity into the
 * matching out value.
 */
using UnityEngine;

[System.Serializable]
public struct Price
{
    public PriceType Type;
    public string Quantity;
    public string Id;

    public bool UsesCurrency
    {
        get { return Type == PriceType.Blood || Type == PriceType.Tokens; }
    }

    public CurrencyType CurrencyType
    {
        get
        {
            if (Type == PriceType.Blood) { return CurrencyType.Blood; }
            if (Type == PriceType.Tokens) { return CurrencyType.Tokens; }
            // Non-currency types log an error and fall back to Blood, so UsesCurrency should be
            // checked first.
            Debug.LogError("Invalid PriceType!");
            return CurrencyType.Blood;
        }
    }

    public void DeltaCurrency(out int blood, out int tokens)
    {
        blood = tokens = 0;
        switch (Type)
        {
            // int.Parse throws on a non-numeric Quantity, and other types leave both outputs at
            // zero.
            case PriceType.Blood: blood = int.Parse(Quantity); break;
            case PriceType.Tokens: tokens = int.Parse(Quantity); break;
        }
    }

    public string DisplayText()
    {
        if (Type == PriceType.PaymentAd)
        {
            return "General/ADFREE";
        }
        if (Type == PriceType.SampleAd)
        {
            return "General/ADFREE";
        }
        // Only the exact string "0" counts as free.
        if (Quantity == "0")
        {
            return "General/FREE";
        }
        return "General/QUANTITY";
    }
}
