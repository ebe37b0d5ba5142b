using System.Globalization;

public static class UnityUtils
{
	// Cut (not rounded) to one decimal of thousands, millions or billions: 1299 -> "1.2K", 25000 -> "25K".
	public static string FormatTruncateLargeNum(int num)
	{
		string[] suffixes = { "", "K", "M", "B" };
		double value = num;
		int step = 0;
		while (System.Math.Abs(value) >= 1000 && step < suffixes.Length - 1)
		{
			value /= 1000;
			step++;
		}
		return (System.Math.Truncate(value * 10) / 10).ToString("0.#", CultureInfo.InvariantCulture) + suffixes[step];
	}
}
