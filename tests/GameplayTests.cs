using System.Collections.Generic;
using Xunit;

/// <summary>
/// Gameplay rules of the bread and the modes, as the first commit states them.
/// </summary>
public class GameplayTests
{
	[Fact]
	public void Edibility_IsClampedToZeroAndAHundred_AndReportsEachDrop()
	{
		var edibility = new BreadEdibility();
		var drops = new List<float>();
		edibility.Decreased += e => drops.Add(e.Percent);

		edibility.Percent -= 30f;
		edibility.Percent -= 500f;
		edibility.Percent += 1000f;

		Assert.Equal(new List<float> { 70f, 0f }, drops);
		Assert.Equal(100f, edibility.Percent);
	}

	[Fact]
	public void Edibility_DoesNotChange_WhileTheBreadIsInvincible()
	{
		var edibility = new BreadEdibility();
		edibility.OnTouchedInvincibilityCheat();

		edibility.Percent = 10f;

		Assert.True(edibility.IsInvincible);
		Assert.Equal(100f, edibility.Percent);

		edibility.IsInvincible = false;
		edibility.Percent = 10f;
		Assert.Equal(10f, edibility.Percent);
	}

	[Fact]
	public void Edibility_DoesNotChange_InGodMode()
	{
		var edibility = new BreadEdibility();
		GodModeConsoleCommand.IsInGodMode = true;
		try
		{
			edibility.Percent = 0f;
			Assert.Equal(100f, edibility.Percent);
		}
		finally
		{
			GodModeConsoleCommand.IsInGodMode = false;
		}
	}
}
