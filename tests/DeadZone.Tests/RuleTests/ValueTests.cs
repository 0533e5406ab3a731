/*
 * Covers the value helpers: shifting a circular array and grid, where OnWrap rewrites the cells
 * that wrap; weighted random picks; what a Price charges and shows; and Translate's plural choice,
 * fallbacks and missing-term log. Each test builds its own values and checks the results directly.
 */
using System;
using System.Linq;
using Xunit;

public class ValueTests
{
	/// <summary>
	/// Shift 2 yields 2 3 4 and then the wrapped 0 and 1 as 10 and 11. Shift -2 wraps 3 and 4 to
	/// the front as 13 and 14. Shift 7 without OnWrap acts as 7 mod 5 = 2.
	/// </summary>
	[Theory]
	[InlineData(2, true, "2 3 4 10 11")]
	[InlineData(-2, true, "13 14 0 1 2")]
	[InlineData(7, false, "2 3 4 0 1")]
	public void CircularArrayShiftWrapsAndRewritesWrappedItems(int shift, bool wrap, string expected)
	{
		var ring = new FixedCircularArray<int>(5);
		for (int i = 0; i < 5; i++)
		{
			ring[i] = i;
		}
		if (wrap)
		{
			ring.OnWrap = x => x + 10;
		}
		ring.ShiftArray(shift);
		Assert.Equal(expected, string.Join(" ", Enumerable.Range(0, 5).Select(i => ring[i])));
	}

	// rows are shown top first, separated by "|"; wrapped cells gain 100
	[Theory]
	[InlineData(0, 1, true, "102 0 1|112 10 11")]
	[InlineData(0, -1, true, "1 2 100|11 12 110")]
	[InlineData(1, 0, true, "10 11 12|100 101 102")]
	[InlineData(1, -1, false, "11 12 10|1 2 0")]
	[InlineData(1, 1, false, "12 10 11|2 0 1")]
	[InlineData(0, 3, true, "0 1 2|10 11 12")]
	public void CircularGridShiftsRowsAndColumnsWithWrapping(int rows, int columns, bool wrap, string expected)
	{
		var grid = new FixedCircularGrid<int>(2, 3);
		for (int r = 0; r < 2; r++)
		{
			for (int c = 0; c < 3; c++)
			{
				grid[r, c] = r * 10 + c;
			}
		}
		if (wrap)
		{
			grid.OnWrap = x => x + 100;
		}
		grid.ShiftGrid(rows, columns);
		Assert.Equal(expected, string.Join("|", Enumerable.Range(0, 2).Select(r => string.Join(" ", Enumerable.Range(0, 3).Select(c => grid[r, c])))));
	}

	[Fact]
	public void RandomByWeightNeverPicksZeroWeightsAndFollowsTheWeights()
	{
		var weights = new[] { 0, 3, 0, 1, 0 };
		int[] picks = new int[weights.Length];
		for (int i = 0; i < 4000; i++)
		{
			picks[RandomByWeight.Get(Enumerable.Range(0, weights.Length), w => weights[w])]++;
		}
		Assert.Equal(0, picks[0] + picks[2] + picks[4]);
		// Weights 3 and 1 out of 4 expect about 3000 of 4000 picks; the range allows 200 either
		// way.
		Assert.InRange(picks[1], 2800, 3200);
		// All-zero weights and an empty input both give null.
		Assert.Null(RandomByWeight.Get(new[] { "a", "b" }, w => 0));
		Assert.Null(RandomByWeight.Get(new string[0], w => 1));
	}

	/// <summary>
	/// Quantity is a string, as with "1.49". Money and ad prices change no currency, a zero-token
	/// price reads as free, and both ad types read as ad-free whatever their quantity.
	/// </summary>
	[Theory]
	[InlineData(PriceType.Blood, "40", 40, 0, true, "General/QUANTITY")]
	[InlineData(PriceType.Tokens, "3", 0, 3, true, "General/QUANTITY")]
	[InlineData(PriceType.Tokens, "0", 0, 0, true, "General/FREE")]
	[InlineData(PriceType.Money, "1.49", 0, 0, false, "General/QUANTITY")]
	[InlineData(PriceType.PaymentAd, "0", 0, 0, false, "General/ADFREE")]
	[InlineData(PriceType.SampleAd, "1", 0, 0, false, "General/ADFREE")]
	public void PriceChargesOnlyItsCurrencyAndNamesItsText(PriceType type, string quantity, int blood, int tokens, bool currency, string text)
	{
		var price = new Price { Type = type, Quantity = quantity };
		int b, t;
		price.DeltaCurrency(out b, out t);
		Assert.Equal(new[] { blood, tokens }, new[] { b, t });
		Assert.Equal(currency, price.UsesCurrency);
		Assert.Equal(text, price.DisplayText());
		if (currency)
		{
			// CurrencyType is checked only for prices that use a currency.
			Assert.Equal(type == PriceType.Blood ? CurrencyType.Blood : CurrencyType.Tokens, price.CurrencyType);
		}
	}

	[Fact]
	public void TranslatePicksPluralsAndReportsMissingTerms()
	{
		// With no count the singular text is used; a count of 2 picks the plural.
		Assert.Equal("Survive {0} second in one run", Translate.Text("Missions/Time"));
		Assert.Equal("Survive {0} seconds in one run", Translate.Text("Missions/Time", 2));
		Assert.Equal("Survivre {0} secondes en une course", Translate.Text("French", "Missions/Time", 2));
		// a language no source has falls back to the current one
		Assert.Equal("Survive {0} seconds in one run", Translate.Text("Klingon", "Missions/Time", 2));
		string missing = null;
		// A missing plural term is logged under its _PLURAL key and gives an empty string.
		Assert.Contains("Can't find translation for: Missions/NOPE_PLURAL", World.Log(() => missing = Translate.Text("Missions/NOPE", 3)));
		Assert.Equal(string.Empty, missing);
		// a source with the language but not the term falls back the same way
		Assert.Contains("Can't find translation for: Missions/NOPE_PLURAL", World.Log(() => Translate.Text("French", "Missions/NOPE", 3)));
		// The true argument keeps a missing term out of the log.
		Assert.DoesNotContain("Can't find", World.Log(() => Translate.Text("Missions/NOPE", 1, true)));
	}
}
