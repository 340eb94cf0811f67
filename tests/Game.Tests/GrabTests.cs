/*
 * Loads the Fight scene with each listed fighter and catch set as player1 against an idle Martin,
 * then checks the catches states a grab goes through and when the flag zadral rises after a forced
 * sit. Open clears the output hook and loads the scene before each case, Run hands commands to
 * Program.Run in order, and LastCatches reads the number after the last "player1 plays catches.c"
 * log line.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GrabTests
{
	// Player2 carries Martin, which reads no input as player2, so it stands idle after its intro.
	static Animator Open(string fighter, string thrower)
	{
		Host.Output = null;
		Program.Setup("Fight", "--p1", fighter, "--p1catch", thrower, "--p2", "Martin", "--p2catch", "MartinCatch");
		return GameObject.Find("player1").GetComponent<Animator>();
	}

	static void Run(params string[] commands) { foreach (string c in commands) Program.Run(c); }

	/// <summary>
	/// The prefix is 23 characters long, so "player1 plays catches.c90" gives 90.
	/// </summary>
	static int LastCatches() { return int.Parse(Host.Log.Last(l => l.StartsWith("player1 plays catches.c")).Substring(23)); }

	[Theory]
	[InlineData("Appolon", "capocatch")]
	[InlineData("LeeWay", "muaycatch")]
	[InlineData("Collapse", "teckcatch")]
	[InlineData("Ralph", "securcatch")]
	public void AGrabWithinReachHandsOnToTheThrowSceneAndOneBrokenByAHitEndsIn90And91(string fighter, string thrower)
	{
		Animator a = Open(fighter, thrower);
		FightTests.Fight();
		// D held for 260 frames brings player1 within reach and R held for 5 frames starts the
		// grab; player2 must answer with catches.c3.
		Run("hold D 260", "hold R 5", "frames 20");
		Assert.Equal(2, LastCatches());
		Assert.Contains("player2 plays catches.c3", Host.Log);
		Assert.False(a.collider.enabled || playersclam.clamp);
		Run("frames 60");
		Assert.InRange(LastCatches(), 4, 43);

		Run("frames 260", "hold R 5", "frames 5", "param player2 hits 1", "frames 30");
		Assert.Equal(90, LastCatches());
		Assert.Equal("catches.cancel", GameObject.Find("player2").GetComponent<Animator>().CurrentState);
		Assert.True(a.collider.enabled && playersclam.clamp);
	}

	[Theory]
	[InlineData("Appolon", "capocatch")]
	[InlineData("LeeWay", "muaycatch")]
	[InlineData("Collapse", "teckcatch")]
	public void TheGuardRisesAfterThreeSecondsLowAgainAfterAnOffTransition(string fighter, string thrower)
	{
		Animator a = Open(fighter, thrower);
		a.AddState("Base.sit", "low", true);
		// After the forced sit the flag must turn between 170 and 190 frames.
		Run("frames 500", "state player1 Base.sit", "frames 170");
		Assert.False(a.GetBool("zadral"));
		Run("frames 20");
		Assert.True(a.GetBool("zadral"));

		Run("param player1 hits 1", "frames 60", "state player1 Base.sit", "frames 170");
		Assert.Contains("player1 plays Base.jab-right-v2", Host.Log);
		Assert.False(a.GetBool("zadral"));
		Run("frames 20");
		Assert.True(a.GetBool("zadral"));
	}
}
