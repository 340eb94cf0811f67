/*
 * xUnit tests that open the fight scene, feed touch and frame commands through Program.Run, and
 * count how often player1's animator states appear in Host.Log. Each test calls Open first, which
 * clears Host.Output, sets the scene up with a fixed seed and player2 without input, then steps
 * frames until the opening ends. Commands run strictly in the order given, so the frame gaps
 * between touches are part of what is tested.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The stick and the pads, played through a controller in the arena as the example builds it.</summary>
public class TouchTests
{
	// GUI points of the example's layout at 1280x720: the stick's centre, the halves and middle of the pads.
	const string Stick = "160,560", Punch = "1160,480", PunchL = "920,480", PunchMid = "1040,480", Kick = "1160,620", KickL = "920,620";

	/// <summary>
	/// Looked up again on each access, so it finds the player1 that exists after Open.
	/// </summary>
	static Animator P1 { get { return GameObject.Find("player1").GetComponent<Animator>(); } }

	/// <summary>Opens the arena with player1 on this controller and a player2 without input, and waits for the fight.</summary>
	static void Open(string controller)
	{
		Host.Output = null;
		Program.Setup("Fight", "--seed", "3", "--p1", controller, "--p2", "Edmond", "--p2catch", "MartinCatch");
		// The 2000-frame cap ends the wait even if cutscenes.poryadok never passes 5; the test
		// then goes on regardless.
		for (int i = 0; i < 2000 && cutscenes.poryadok <= 5; i++) Host.Frame();
	}

	static void Run(params string[] commands) { foreach (string c in commands) Program.Run(c); }
	/// <summary>
	/// Counts exact log lines over the whole log, so a later assert also includes plays from
	/// earlier commands in the same test.
	/// </summary>
	static int Plays(string state) { return Host.Log.Count(l => l == "player1 plays " + state); }

	[Fact]
	public void StickWalksForwardAndBackRollsAndFlipsAndRestsExactlyWhenLifted()
	{
		Open("Martin");
		float x = P1.transform.position.x;
		Run("touch 270,560 30");
		Assert.True(P1.GetFloat("vperedfl") > 1f && P1.transform.position.x > x + 0.3f);
		Assert.Equal(0.5f, peredvijv2.osx);
		Assert.Equal(0f, peredvijv2.osy);
		Assert.False(peredvijv2.usl);
		Run("touch 50,560 30");
		Assert.True(P1.GetFloat("vperedfl") < 0f);
		Run("frames 60", "touch 250,660 30", "frames 60", "touch 250,450 30");
		Assert.Equal(1, Plays("Base.roll"));
		Assert.Equal(1, Plays("Base.flip"));

		// Only a finger 400 points above the stick's centre remains, and a single frame must bring
		// the stick back to rest.
		Host.Fingers(new Vector2(160, 160));
		Host.Frame();
		Assert.True(peredvijv2.usl && peredvijv2.centre && peredvijv2.osx == 0.5f && peredvijv2.osy == 0f);
	}

	[Fact]
	public void PadsPunchKickAndKickByTheStickDirection()
	{
		Open("Martin");
		// The last touch holds the stick left of centre (50 versus 160) while the left kick half
		// is pressed, which must give backstab rather than lej-hit.
		Run("touch " + Punch + " 3", "frames 60", "touch " + KickL + " 3", "frames 60", "touch 50,560 " + KickL + " 3");
		Assert.Equal(1, Plays("Base.jab-right-v2"));
		Assert.Equal(1, Plays("Base.lej-hit"));
		Assert.Equal(1, Plays("Base.backstab"));
	}

	[Theory]
	[InlineData("Martin")]
	[InlineData("salterupr")]
	public void KickPadComboOfLeftRightLeftNeedsEachStepWithinASecond(string controller)
	{
		Open(controller);
		// The 120-frame gap after the first step breaks the combo, so nothing plays; the run
		// below, with 20-frame gaps, plays it once.
		Run("touch " + KickL + " 3", "frames 120", "touch " + Kick + " 3", "frames 20", "touch " + KickL + " 3", "frames 120");
		Assert.Equal(0, Plays("Base.pronosniylevoyrukoy"));
		Run("touch " + KickL + " 3", "frames 20", "touch " + Kick + " 3", "frames 20", "touch " + KickL + " 3", "frames 60");
		Assert.Equal(1, Plays("Base.pronosniylevoyrukoy"));
	}

	[Fact]
	public void AHeldPadStrikesOnceAndBothRightHalvesTogetherGrabWithoutAStrike()
	{
		Open("Edmond");
		Run("touch " + PunchL + " 90");
		Assert.Equal(1, Plays("Base.jab-left-v2"));
		Run("frames 30", "touch " + Punch + " " + Kick + " 3", "frames 60");
		Assert.Equal(1, Plays("catches.catch-fire"));
		Assert.Equal(0, Plays("Base.jab-right-v2") + Plays("Base.perednee-hit"));
	}

	[Fact]
	public void StickAndPadMiddlesHoldTheBlockWithoutAStrike()
	{
		Open("Edmond");
		Run("touch " + Stick + " " + PunchMid + " 30");
		Assert.Equal(1, Plays("Base.blok"));
		Assert.Equal(0, Plays("Base.jab-right-v2") + Plays("Base.jab-left-v2"));
	}
}
