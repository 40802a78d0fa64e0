/*
 * Small numeric helpers.
 */
public static class MathExtensions
{
	public static int Clamp(int value, int min, int max)
	{
		if (value < min)
		{
			return min;
		}
		if (value > max)
		{
			return max;
		}
		return value;
	}

	/// <summary>
	/// The point that far (0..1) from min to max.
	/// </summary>
	public static float RemapPctToRange(float pct, float min, float max)
	{
		return min + (max - min) * pct;
	}
}
