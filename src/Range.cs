/// <summary>
/// An inclusive interval of values, such as a span of leaderboard ranks.
/// </summary>
public struct Range<T>
{
	public Range(T min, T max)
	{
		Min = min;
		Max = max;
	}

	public T Min { get; set; }

	public T Max { get; set; }

	public override string ToString()
	{
		return "[" + Min + ", " + Max + "]";
	}
}
