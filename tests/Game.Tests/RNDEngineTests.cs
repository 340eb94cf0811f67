/*
 * Checks RNDEngine's picks on a restarted host with a fixed seed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RNDEngineTests
{
	[Fact]
	public void ValuePicksEveryElementAndLateValueKeepsItsPickUntilAPause()
	{
		Host.Output = null;
		Host.Restart(typeof(RNDEngine).Assembly);
		Random.seed = 7;
		HashSet<int> seen = new HashSet<int>();
		// Two hundred draws must hit each of the four values.
		for (int i = 0; i < 200; i++) seen.Add(RNDEngine.Value(3, 4, 5, 6));
		Assert.Equal(new[] { 3, 4, 5, 6 }, seen.OrderBy(v => v));

		Vector3[] points = { Vector3.up, Vector3.right, Vector3.forward };
		Host.Frames(90);
		Vector3 first = RNDEngine.LateValue(points);
		for (int i = 0; i < 20; i++)
		{
			Host.Frame();
			Assert.Equal(first, RNDEngine.LateValue(points));
		}
		int rolls = 0;
		for (int i = 0; i < 10; i++)
		{
			Vector3 before = RNDEngine.LateValue(points);
			Host.Frames(15);
			if (RNDEngine.LateValue(points) != before) rolls++;
		}
		// A fresh pick can repeat the old point, so 8 of 10 pauses must change it, not all of
		// them.
		Assert.True(rolls >= 8, "picked again after " + rolls + " of 10 pauses");
	}
}
