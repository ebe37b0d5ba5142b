/*
 * Checks that MinMaxVal interpolates an int pair linearly past its ends, as 10 to 20 at 1.5 gives
 * 25, and that a non-int pair keeps its raw values yet reads as zero.
 */
using Xunit;

public class MinMaxValTests {
	[Fact]
	public void IntRangeInterpolatesUnclamped() {
		MinMaxVal range = new MinMaxVal(10, 20);
		Assert.Equal(15f, range.GetInterpolatedParamsValue(0.5f));
		Assert.Equal(25f, range.GetInterpolatedParamsValue(1.5f));
		Assert.Equal(typeof(int), range.GetValueType());
	}

	[Fact]
	public void NonIntRangeKeepsItsValuesButReadsAsZero() {
		MinMaxVal range = new MinMaxVal("Red", 2.5f);
		Assert.Equal("Red", range.MinVal);
		Assert.Equal(2.5f, range.MaxVal);
		Assert.Equal(0, range.Min);
		Assert.Equal(0, range.Max);
		Assert.Equal(0f, range.GetInterpolatedParamsValue(0.5f));
	}
}
