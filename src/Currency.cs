/*
 * Static currency API whose Balance always reads zero and whose Debit and Credit change nothing.
 */
using UnityEngine;

public class Currency
{
  protected static string currencyName = "undefined";

  public static decimal Balance
  {
    get
    {
      return 0;
    }
  }

  public static void Debit (decimal amount)
  {
  }

  public static void Credit(decimal amount)
  {
  }
}
