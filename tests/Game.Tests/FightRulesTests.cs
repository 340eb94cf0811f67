/*
 * Checks the fight's rules through the helpers of FightTests, imported statically. Each test calls
 * Open with its options, runs frames with Fight until the fight has begun, then sets fighter
 * parameters, positions or static flags and runs more frames before it asserts. The tests read and
 * write static game state such as Timer.time, gamemanage.win and Lock, cutscenes.poryadok and
 * playersclam.clamp, and each one starts with its own Open rather than relying on what the last
 * test left. Frames count at sixty to a second, as the clock check and the scene timings below
 * assume.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static FightTests;

/// <summary>The rules the fight rests on: end of fight, clock, clamp, hits, block, camera, effects.</summary>
public class FightRulesTests
{
	/// <summary>
	/// Cases: player1 at zero hp, so player2 wins with time to spare. The clock at zero with
	/// player1 ahead 40 to 30, so player1 wins. The clock at zero with hp level at 50, which gives
	/// player2.
	/// </summary>
	[Theory]
	[InlineData(0f, 100f, 180f, 2)]
	[InlineData(40f, 30f, 0f, 1)]
	[InlineData(50f, 50f, 0f, 2)]
	public void FightEndsWhenHpRunsOutOrTheClockStopsAndLocksTheInput(float hp1, float hp2, float clock, int win)
	{
		Open("--p1", "Edmond", "--p1catch", "MartinCatch");
		Fight();
		Host.Frames(60);
		// Sixty frames after the fight begins, the clock has fallen by about one second from 180.
		Assert.True(Timer.time < 179.5f && Timer.time > 178.5f);
		P1.SetFloat("hp", hp1);
		P2.SetFloat("hp", hp2);
		Timer.time = clock;
		Host.Frame();
		Assert.Equal(win, gamemanage.win);
		Assert.True(gamemanage.Lock);
		// An ended fight moves poryadok from 6, its value during the fight, to 10000.
		Assert.Equal(10000, cutscenes.poryadok);
		// With the input locked, holding D for 30 frames leaves vperedfl as it was, and the clock
		// stays at the value set above.
		float v = P1.GetFloat("vperedfl");
		Host.KeyDown(KeyCode.D);
		Host.Frames(30);
		Assert.Equal(v, P1.GetFloat("vperedfl"));
		Assert.Equal(clock, Timer.time);
	}

	/// <summary>
	/// scene is each script's length in seconds. Counting the F4 frame and the 120 frames before,
	/// the window is checked scene*60 + 21 frames after F4. For brcatch that is 1 + 120 + 680 = 801
	/// frames, just past 13 s.
	/// </summary>
	[Theory]
	[InlineData("brcatch", 13f)]
	[InlineData("capocatch", 10f)]
	[InlineData("cyruscatch", 9f)]
	[InlineData("mentcatch", 10f)]
	[InlineData("muaycatch", 17f)]
	[InlineData("saltcatch", 7f)]
	[InlineData("securcatch", 13f)]
	[InlineData("soldcatch", 10f)]
	[InlineData("teckcatch", 7f)]
	[InlineData("undercatch", 7f)]
	public void ClockWaitsForTheIntrosAndTheMenuOpensWhenTheVictoryEnds(string script, float scene)
	{
		Open("--p1", "Edmond", "--p1catch", script);
		// Five seconds of intros leave the clock untouched at 180.
		Host.Frames(300);
		Assert.Equal(180f, Timer.time);
		Fight();
		Press(KeyCode.F4);
		Host.Frames(120);
		Assert.True(P1.GetCurrentAnimatorStateInfo(0).IsTag("catch"));
		Assert.DoesNotContain(Host.Drawn, d => d.Kind == "Window");
		// The scene's seconds from its start, where cyruscatch and brcatch stop time for the menu.
		Host.Frames((int)(scene * 60) - 100);
		Assert.Contains(Host.Drawn, d => d.Kind == "Window" && d.Text == language.gamemenu);
		Assert.Equal("Base.Idle", P1.CurrentState);
	}

	[Fact]
	public void ClampKeepsBothFightersBetweenTheWallsWhileOn()
	{
		Open("--p1", "Edmond", "--p1catch", "MartinCatch");
		Fight();
		// The walls sit at x = ±10, so -12 is pulled to -10 and 10.5 to 10. The z of 0.3 is kept.
		P1.transform.position = new Vector3(-12f, 0, 0);
		P2.transform.position = new Vector3(10.5f, 0, 0.3f);
		Host.Frame();
		Assert.Equal(new Vector3(-10f, 0, 0), P1.transform.position);
		Assert.Equal(new Vector3(10f, 0, 0.3f), P2.transform.position);
		// With clamp off, the same -12 is left alone.
		playersclam.clamp = false;
		P1.transform.position = new Vector3(-12f, 0, 0);
		Host.Frame();
		Assert.Equal(new Vector3(-12f, 0, 0), P1.transform.position);
	}

	[Fact]
	public void MultStageWaitsBelowZeroWithTheWaitWindowWhileNoOneIsConnected()
	{
		Open("--p1", "Edmond", "--p1catch", "capocatch", "--mode", "mult");
		Host.Frames(120);
		// In mult mode with no one connected, poryadok stays at -1 after two seconds, and
		// capocatch's intro scene c46 never plays.
		Assert.Equal(-1, cutscenes.poryadok);
		Assert.False(Played("player1", "catches.c46"));
		Assert.Contains(Host.Drawn, d => d.Kind == "Label" && d.Text == language.WaitOtherPlayer);
		Assert.Contains(Host.Drawn, d => d.Kind == "Button" && d.Text == language.quit);
	}

	[Fact]
	public void HitCostsHpOncePerContactUnlessBlockedAndIsToldWithIll()
	{
		Open("--p1", "LeeWay", "--p1catch", "MartinCatch", "--p2", "MartinAI");
		Fight();
		MartinAI ai = P2.GetComponent<MartinAI>();
		// With its AI switched off, player2 stands still: vniz is 0 and vperedfl is 0.5, the rest
		// value the stick's dead band gives in FightTests. Only player1's hits act on it.
		ai.enabled = false;
		P2.SetFloat("vniz", 0);
		P2.SetFloat("vperedfl", 0.5f);
		Host.Frames(60);
		salterfalls sf = P2.GetComponent<salterfalls>();
		Apart(1.5f);
		// At 1.5 apart no bones touch yet, so bone_dist reads infinity.
		Assert.Equal(float.PositiveInfinity, sf.bone_dist);
		Press(KeyCode.H);
		Host.Frames(50);
		// One H kick takes 10 of 100 hp. MartinAI's private hitcount, read by reflection, counts
		// one hit for the contact.
		Assert.Equal(90f, P2.GetFloat("hp"));
		Assert.Equal(1, (int)typeof(MartinAI).GetField("hitcount", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ai));
		// At 3 apart the kick misses: bone_dist stays above 2, hitState stays false, and hp stays
		// at 90.
		Apart(3f);
		Press(KeyCode.H);
		Host.Frames(20);
		Assert.True(sf.bone_dist > 2f && !sf.hitState);
		Host.Frames(40);
		Assert.Equal(90f, P2.GetFloat("hp"));

		Apart(1.5f);
		// With blok held, NeUdar turns on. The kick still reaches hitState but costs no hp.
		P2.SetBool("blok", true);
		Host.Frames(10);
		Assert.True(sf.NeUdar);
		Press(KeyCode.H);
		Host.Frames(20);
		Assert.True(sf.hitState);
		Host.Frames(40);
		Assert.Equal(90f, P2.GetFloat("hp"));
		// Setting hits2 to 6 against the block raises PodnojkaStateOp within ten frames.
		P1.SetInteger("hits2", 6);
		Host.Frames(10);
		Assert.True(sf.PodnojkaStateOp);

		// Once the fight is over a hit costs nothing.
		P2.SetBool("blok", false);
		Host.Frames(60);
		gamemanage.Lock = true;
		P1.SetInteger("hits2", 3);
		bool reached = false;
		// hitState is sampled every frame and OR-ed, because it need not still hold on the last of
		// the 40 frames.
		for (int i = 0; i < 40; i++) { Host.Frame(); reached |= sf.hitState; }
		Assert.True(reached);
		Assert.Equal(90f, P2.GetFloat("hp"));
	}

	[Fact]
	public void BlocharaHoldsTheBlockOnlyForTheFramesItIsCalledIn()
	{
		Open("--p1", "Edmond", "--p1catch", "MartinCatch", "--p2", "LeeWay");
		Fight();
		for (int i = 0; i < 10; i++)
		{
			// blochara is called once before each frame for ten frames. One frame after the calls
			// stop, blok is false, and ten frames later player2 is back in Idle.
			P2.GetComponent<blok>().blochara();
			Host.Frame();
		}
		Assert.Equal("Base.blok", P2.CurrentState);
		Host.Frame();
		Assert.False(P2.GetBool("blok"));
		Host.Frames(10);
		Assert.Equal("Base.Idle", P2.CurrentState);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(3)]
	public void MartinAIBlocksAnAttackOnlyAtTheHigherLevels(int difficulty)
	{
		// Six kicks at 1.5 apart, 50 frames each. Player2 ever plays Base.blok only at difficulty
		// 3.
		Open("--p1", "LeeWay", "--p1catch", "MartinCatch", "--p2", "MartinAI", "--difficulty", difficulty.ToString());
		Fight();
		for (int i = 0; i < 6; i++)
		{
			Apart(1.5f);
			Press(KeyCode.H);
			Host.Frames(50);
		}
		Assert.Equal(difficulty == 3, Played("player2", "Base.blok"));
	}

	[Fact]
	public void CameraShakesWithinThePowerSentAndComesBackToTheStand()
	{
		Open("--p1", "Edmond", "--p1catch", "MartinCatch");
		Fight();
		Host.Frames(60);
		Camera.main.SendMessage("message", 0.3f);
		Host.Frame();
		float off = Vector3.Distance(Camera.main.transform.position, CCamera.stnd2.position);
		// The bound 0.3·√3 ≈ 0.52 is the largest distance if each of the three axes moves by at
		// most the power 0.3.
		Assert.True(off > 0 && off <= 0.3f * Mathf.Sqrt(3));
		Host.Frames(20);
		Assert.Equal(CCamera.stnd2.position, Camera.main.transform.position);

		Vector3 shot = CCamera.stnd2.position;
		// Three ChangeState calls, 120 frames apart. The shot differs from the start after the
		// first and the second call and is back within 0.05 after the third, so it returns after
		// three changes.
		for (int i = 0; i < 3; i++)
		{
			CCamera.ChangeState();
			Host.Frames(120);
			Assert.Equal(i == 2, Vector3.Distance(shot, CCamera.stnd2.position) < 0.05f);
		}
	}

	[Fact]
	public void EffectPutsBloodAndSparksAtThePointForASecond()
	{
		Open("--p1", "Edmond", "--p1catch", "MartinCatch");
		Fight();
		// Blood at (1,2,3) is parented to player1, and one spark is shown. After 62 frames, just
		// over a second, neither is active.
		Effect.blood(new Vector3(1, 2, 3), P1.transform);
		Effect.tok(new Vector3(0, 1, 0));
		GameObject blood = Host.Objects.Single(o => o.name == "blood" && o.activeInHierarchy);
		Assert.Equal(new Vector3(1, 2, 3), blood.transform.position);
		Assert.Equal(P1.transform, blood.transform.parent);
		Assert.Single(Host.Objects, o => o.name == "tok" && o.activeInHierarchy);
		Host.Frames(62);
		Assert.DoesNotContain(Host.Objects, o => (o.name == "blood" || o.name == "tok") && o.activeInHierarchy);
	}
}
