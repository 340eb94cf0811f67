/*
 * Drives the fight arena through Program.Setup and Host's frame loop and checks what the fighters,
 * throws, camera and menus do. It also holds the helpers that FightRulesTests imports. Open builds
 * the arena with fixed leading options, Fight runs frames until cutscenes.poryadok reaches 6, and
 * the tests then place fighters with Apart, press keys, click GUI text and run frames before they
 * assert. Most checks read animator parameters and current states, the tag of the hit object at a
 * bone, and lines such as "player1 plays catches.c46" in Host.Log, which Played searches.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The fight, tried through the arena as the example builds it.</summary>
public class FightTests
{
	/// <summary>
	/// Both fighters are looked up by name on every use, so they follow a level that has been
	/// loaded again.
	/// </summary>
	internal static Animator P1 { get { return GameObject.Find("player1").GetComponent<Animator>(); } }
	internal static Animator P2 { get { return GameObject.Find("player2").GetComponent<Animator>(); } }

	/// <summary>Opens the arena with these options (player2 a fighter without input by default).</summary>
	internal static void Open(params string[] args)
	{
		Host.Output = null;
		// The fixed options come first and the test's own options after them.
		Program.Setup(new[] { "Fight", "--seed", "3", "--p2", "Edmond" }.Concat(args).ToArray());
	}

	/// <summary>Runs frames until the intros are over and the fight has begun.</summary>
	internal static void Fight()
	{
		// It gives up after 2000 frames, so a stuck intro fails the assertion below instead of
		// looping for ever.
		for (int i = 0; i < 2000 && cutscenes.poryadok <= 5; i++) Host.Frame();
		Assert.Equal(6, cutscenes.poryadok);
	}

	/// <summary>Puts the fighters this far apart about the centre.</summary>
	internal static void Apart(float gap)
	{
		// A gap of 1.5 puts player1 at x -0.75 and player2 at 0.75. Their y and z are set back to
		// 0.
		P1.transform.position = new Vector3(-gap / 2, 0, 0);
		P2.transform.position = new Vector3(gap / 2, 0, 0);
	}

	internal static void Press(KeyCode key)
	{
		// The key is held for exactly one frame, then released.
		Host.KeyDown(key);
		Host.Frame();
		Host.KeyUp(key);
	}

	/// <summary>Clicks the GUI control that reads this text; the pause button reads nothing.</summary>
	internal static void Click(string text)
	{
		// The last matching item wins, so among controls with the same text the one drawn latest
		// is clicked. The click lands on its centre, and one frame runs so it takes effect.
		GUIItem item = Host.Drawn.Last(i => i.Text == text);
		Host.Click(item.Rect.x + item.Rect.width / 2, item.Rect.y + item.Rect.height / 2);
		Host.Frame();
	}

	/// <summary>Runs frames until the fade has cleared and the pause button is drawn.</summary>
	internal static void Menu()
	{
		// It stops after 200 frames even if the button never appears.
		for (int i = 0; i < 200 && !Host.Drawn.Any(d => d.Kind == "Button" && d.Text == ""); i++) Host.Frame();
	}

	/// <summary>Runs frames until the menu's window opens, as it does once the winner's victory is over.</summary>
	internal static void Window()
	{
		// Up to 1500 frames, which is 25 s.
		for (int i = 0; i < 1500 && !Host.Drawn.Any(d => d.Kind == "Window"); i++) Host.Frame();
	}

	internal static bool Played(string fighter, string state) { return Host.Log.Contains(fighter + " plays " + state); }

	/// <summary>The tag of the hit object at a bone of a fighter.</summary>
	internal static string Limb(string fighter, string bone)
	{
		// First throws if the fighter has no hit object under that bone.
		return Host.Objects.First(o => o.name == "hit" && o.transform.parent.name == bone && o.transform.root.name == fighter).tag;
	}

	[Theory]
	[InlineData("Martin")]
	[InlineData("LeeWay")]
	[InlineData("Jeff")]
	[InlineData("salterupr")]
	[InlineData("Collapse")]
	[InlineData("Edmond")]
	[InlineData("Valter")]
	[InlineData("Ralph")]
	[InlineData("Appolon")]
	public void ControllerTurnsKeysIntoParametersArmsItsLimbAndSetsTheGuardSide(string controller)
	{
		Open("--p1", controller, "--p1catch", "MartinCatch");
		Fight();
		// The stick's top centre lies in the dead band: the fighter does not walk.
		Program.Run("touch 160,460 10");
		// 0.5 is vperedfl's rest value, compared to two decimals.
		Assert.Equal(0.5f, P1.GetFloat("vperedfl"), 2);
		Host.KeyDown(KeyCode.D);
		Host.Frames(10);
		Host.KeyUp(KeyCode.D);
		// Ten frames of D push it above 0.6.
		Assert.True(P1.GetFloat("vperedfl") > 0.6f);
		Host.Frames(60);
		Press(KeyCode.H);
		Host.Frame();
		// One frame after the H press, hits2 is 3. Twenty frames later the kick is playing with
		// only the left foot armed, and player2's guard flags read top alone.
		Assert.Equal(3, P1.GetInteger("hits2"));
		Host.Frames(20);
		Assert.Equal("Base.perednee-hit", P1.CurrentState);
		Assert.Equal("hit", Limb("player1", "Bip01 L Foot"));
		Assert.Equal("empty", Limb("player1", "Bip01 R Hand"));
		Assert.True(P2.GetBool("top") && !P2.GetBool("left") && !P2.GetBool("front"));
		Host.Frames(40);
		// Forty frames on, hits2 is back to 0 and the foot is disarmed.
		Assert.Equal(0, P1.GetInteger("hits2"));
		Assert.Equal("empty", Limb("player1", "Bip01 L Foot"));
		// The Y jab arms the right hand instead.
		Press(KeyCode.Y);
		Host.Frames(20);
		Assert.Equal("Base.jab-right-v2", P1.CurrentState);
		Assert.Equal("hit", Limb("player1", "Bip01 R Hand"));
		// A held Q takes vniz all the way down.
		Host.KeyDown(KeyCode.Q);
		Host.Frames(40);
		Assert.True(P1.GetFloat("vniz") < -0.9f, "vniz " + P1.GetFloat("vniz"));
	}

	[Fact]
	public void GrabAndBlockKeysLeaveAFighterThatIsNotDrivenHereAlone()
	{
		// Player2 runs salterupr without taking keys, so R and B pressed here must neither make it
		// block nor start its catch-fire.
		Open("--p1", "Edmond", "--p2", "salterupr");
		Fight();
		Apart(0.8f);
		Press(KeyCode.R);
		Host.KeyDown(KeyCode.B);
		Host.Frames(10);
		Assert.False(P2.GetBool("blok"));
		Assert.False(Played("player2", "catches.catch-fire"));
	}

	[Theory]
	[InlineData("Martin")]
	[InlineData("Edmond")]
	[InlineData("Jeff")]
	[InlineData("Valter")]
	[InlineData("salterupr")]
	public void GrabFromCatchFireEndsInCatchOrIsBrokenInto90And91(string controller)
	{
		Open("--p1", controller, "--p1catch", "capocatch");
		Fight();
		Apart(0.8f);
		Press(KeyCode.R);
		Host.Frames(10);
		// The grab at 0.8 apart plays catch-fire, then c2 for player1 and c3 for player2.
		// Colliders and the clamp are off while the throw lasts.
		Assert.True(Played("player1", "catches.catch-fire") && Played("player1", "catches.c2") && Played("player2", "catches.c3"));
		Assert.False(P1.collider.enabled || P2.collider.enabled || playersclam.clamp);
		Host.Frames(70);
		// c13 and c39 are player2's scenes in capocatch's two throws, as in the table below.
		Assert.True(Played("player2", "catches.c13") || Played("player2", "catches.c39"), "the throw script got Catch");
		Host.Frames(240);
		Assert.True(P1.collider.enabled && P2.collider.enabled && playersclam.clamp);

		Apart(0.8f);
		Press(KeyCode.R);
		Host.Frames(10);
		// On the second grab, a hit on player2 ten frames in breaks it. The breaker reads 90, the
		// other 91, then cancel plays and everything comes back on.
		P2.SetInteger("hits", 1);
		Host.Frames(25);
		Assert.Equal(90, P1.GetInteger("catches"));
		Assert.Equal(91, P2.GetInteger("catches"));
		Host.Frames(10);
		Assert.True(Played("player2", "catches.cancel"));
		Assert.True(P1.collider.enabled && P2.collider.enabled && playersclam.clamp);
		Assert.Equal(0, P1.GetInteger("catches"));
	}

	[Theory]
	[InlineData(null)]
	[InlineData("MartinCatch")]
	public void MartinsGrabIsThrownByAThrowScriptWithCatchBesideMartinCatch(string thrower)
	{
		// With no thrower given, Martin gets no --p1catch, yet the grab must still be thrown, and
		// player1 carries MartinCatch.
		Open(thrower == null ? new[] { "--p1", "Martin" } : new[] { "--p1", "Martin", "--p1catch", thrower });
		Fight();
		Apart(0.8f);
		Press(KeyCode.R);
		Host.Frames(90);
		// Substring(23) cuts off "player2 plays catches.c", leaving the number. It must lie
		// between 4 and 43, the span of the throw scenes in the table below.
		Assert.Contains(Host.Log, l => l.StartsWith("player2 plays catches.c") && int.TryParse(l.Substring(23), out int v) && v >= 4 && v <= 43);
		Assert.DoesNotContain(Host.Log, l => l.Contains("Catch has no receiver"));
		// Up to 600 frames, since throws differ in length.
		for (int i = 0; i < 600 && !P1.collider.enabled; i++) Host.Frame();
		Assert.True(P1.collider.enabled && P2.collider.enabled && playersclam.clamp);
		Assert.NotNull(P1.GetComponent<MartinCatch>());
	}

	/// <summary>
	/// Each row holds the intro scene, the player1 and player2 scenes of throw 1 and throw 2, and
	/// the winner's and loser's scenes after F4.
	/// </summary>
	[Theory]
	[InlineData("brcatch", 45, 4, 5, 16, 17, 61, 100)]
	[InlineData("capocatch", 46, 12, 13, 38, 39, 62, 100)]
	[InlineData("cyruscatch", 48, 28, 29, 40, 41, 64, 100)]
	[InlineData("mentcatch", 53, 6, 7, 10, 11, 59, 60)]
	[InlineData("muaycatch", 50, 18, 19, 36, 37, 67, 101)]
	[InlineData("saltcatch", 44, 30, 31, 42, 43, 54, 100)]
	[InlineData("securcatch", 52, 8, 9, 32, 33, 65, 66)]
	[InlineData("soldcatch", 51, 26, 27, 34, 35, 57, 58)]
	[InlineData("teckcatch", 49, 14, 15, 22, 23, 63, 100)]
	[InlineData("undercatch", 47, 20, 21, 24, 25, 55, 56)]
	public void ThrowScriptPlaysItsIntroOnStarItsTwoThrowsOnCatchAndItsVictoryOnWin(string script, int intro, int a1, int b1, int a2, int b2, int win, int lose)
	{
		Open("--p1", "Edmond", "--p1catch", script);
		Host.Frames(10);
		// Ten frames in, the intro plays while poryadok is still 0.
		Assert.True(Played("player1", "catches.c" + intro));
		Assert.Equal(0, cutscenes.poryadok);
		Fight();
		int[][] throws = { new[] { a1, b1 }, new[] { a2, b2 } };
		for (int rnd = 1; rnd <= 2; rnd++)
		{
			Apart(0.3f);
			// cutscenes.rnd picks the throw, and Catch is sent directly. Player1 is moved onto the
			// object named centre.
			cutscenes.rnd = rnd;
			P1.SendMessage("Catch");
			Host.Frames(20);
			Assert.True(Played("player1", "catches.c" + throws[rnd - 1][0]) && Played("player2", "catches.c" + throws[rnd - 1][1]), script + " throw " + rnd);
			Assert.Equal(P1.transform.position, GameObject.Find("centre").transform.position);
			Host.Frames(260);
			// undercatch's second throw lasts 8 s and its fade to Idle 1.6 s.
			for (int i = 0; i < 400 && P1.GetCurrentAnimatorStateInfo(0).IsTag("catch"); i++) Host.Frame();
			Assert.True(P1.collider.enabled && P2.collider.enabled && playersclam.clamp, script + " throw " + rnd + " over");
		}
		// F4 makes player1 the winner, and the two victory scenes play.
		Press(KeyCode.F4);
		Host.Frames(20);
		Assert.Equal(1, gamemanage.win);
		Assert.True(Played("player1", "catches.c" + win) && Played("player2", "catches.c" + lose));
	}

	[Fact]
	public void UndercatchHidesTheThrowerFromTwoToSevenSecondsIntoItsSecondThrow()
	{
		Open("--p1", "Edmond", "--p1catch", "undercatch");
		Fight();
		Apart(0.3f);
		cutscenes.rnd = 2;
		P1.SendMessage("Catch");
		Renderer body = P1.GetComponentInChildren<Renderer>();
		// At 2.5 s the renderer is off, and at 7.5 s it is on again. No message may lack a
		// receiver.
		Host.Frames(150);
		Assert.False(body.enabled);
		Host.Frames(300);
		Assert.True(body.enabled);
		Assert.DoesNotContain(Host.Log, l => l.Contains("has no receiver"));
	}

	[Fact]
	public void UndercatchsVictoryTakesItsGraveAwayAndGivesTheSpinesBackAfterSevenSeconds()
	{
		Open("--p1", "Edmond", "--p1catch", "undercatch");
		Fight();
		Press(KeyCode.N);
		// Two seconds after N a root-level graves object exists. It is gone 7.5 s later, and each
		// Spine3 collider is enabled.
		Host.Frames(120);
		Assert.Contains(Host.Objects, o => o.name == "graves" && o.transform.parent == null);
		Host.Frames(450);
		Assert.DoesNotContain(Host.Objects, o => o.name == "graves" && o.transform.parent == null);
		Assert.True(Host.Objects.Where(o => o.name == "Bip01 Spine3").All(o => o.collider.enabled));
	}

	[Fact]
	public void MuaycatchsLoserTakesEachBlowLyingDownAndStaysDown()
	{
		Open("--p1", "Edmond", "--p1catch", "muaycatch");
		Fight();
		Press(KeyCode.F4);
		// Within ten seconds of F4, player2 plays c102 six times and never returns to Idle after
		// the first. It ends in c101, muaycatch's loser scene.
		Host.Frames(600);
		Assert.Equal(6, Host.Log.Count(l => l == "player2 plays catches.c102"));
		Assert.DoesNotContain("player2 plays Base.Idle", Host.Log.SkipWhile(l => l != "player2 plays catches.c102"));
		Assert.Equal("catches.c101", P2.CurrentState);
	}

	[Theory]
	[InlineData("brcatch", 1, "catches.roll")]
	[InlineData("brcatch", 2, "catches.roll")]
	[InlineData("capocatch", 1, "catches.roll")]
	[InlineData("muaycatch", 1, "catches.roll2")]
	[InlineData("muaycatch", 2, "catches.walkback2")]
	[InlineData("securcatch", 1, "catches.RUUn")]
	[InlineData("securcatch", 2, "catches.walkback")]
	[InlineData("soldcatch", 1, "catches.vstal2")]
	[InlineData("teckcatch", 1, "catches.iidle")]
	[InlineData("saltcatch", 2, "catches.sprite2")]
	public void ThrowGoesOnToTheStateItsScriptWaitsForWhereTheCameraIsReset(string script, int rnd, string next)
	{
		Open("--p1", "Edmond", "--p1catch", script);
		// Without the interactive camera only the throw script resets it.
		nastoykigui.InterCam = false;
		Fight();
		// brcatch lays player1 down at the end of its intro; a key gets it up.
		Press(KeyCode.Space);
		Host.Frames(30);
		Apart(0.3f);
		cutscenes.rnd = rnd;
		P1.SendMessage("Catch");
		// Reset is cleared before every frame, so reset records only a frame where the throw set
		// it again while player1 was in next.
		bool reset = false;
		for (int i = 0; i < 300; i++)
		{
			CCamera.Reset = false;
			Host.Frame();
			reset |= CCamera.Reset && P1.CurrentState == next;
		}
		Assert.True(Played("player1", next));
		Assert.True(reset);
		// After the 300 frames, player2's vzglyad is set, player1 is Idle, and colliders and clamp
		// are back on.
		Assert.True(P2.GetBool("vzglyad"));
		Assert.Equal("Base.Idle", P1.CurrentState);
		Assert.True(P1.collider.enabled && P2.collider.enabled && playersclam.clamp);
	}

	[Theory]
	[InlineData("LeeWay")]
	[InlineData("Edmond")]
	[InlineData("Martin")]
	public void ComboPlaysEachStrikeOnceAndEndsInIdle(string controller)
	{
		Open("--p1", controller, "--p1catch", "MartinCatch");
		Fight();
		int from = Host.Log.Count;
		Press(KeyCode.Y);
		Host.Frames(10);
		Press(KeyCode.U);
		Host.Frames(10);
		Press(KeyCode.H);
		Host.Frames(300);
		// Substring(14) drops "player1 plays ". The three strikes must each appear once and in
		// order, followed only by Idle.
		string[] plays = Host.Log.Skip(from).Where(l => l.StartsWith("player1 plays")).Select(l => l.Substring(14)).ToArray();
		Assert.Equal(new[] { "Base.jab-right-v2", "Base.jab-left-v2", "Base.perednee-hit", "Base.Idle" }, plays);
		Assert.Equal(0, P1.GetInteger("hits"));
		Assert.Equal(0, P1.GetInteger("hits2"));
	}

	[Fact]
	public void MartinCatchThrowsOverTheShoulderOnMinus()
	{
		Open("--p1", "Martin", "--p1catch", "MartinCatch");
		Fight();
		Apart(1.5f);
		Press(KeyCode.Minus);
		Host.Frames(10);
		// Minus at 1.5 apart plays the over-the-shoulder scene once. Twenty frames later player1's
		// left foot is within 0.1 of player2's head.
		Assert.Equal(1, Host.Log.Count(l => l == "player2 plays catches.catch[plechi-blansh]-salt2"));
		Assert.False(P1.collider.enabled || P2.collider.enabled || playersclam.clamp);
		Host.Frames(20);
		Assert.True(Vector3.Distance(P1.GetBoneTransform(HumanBodyBones.LeftFoot).position, P2.GetBoneTransform(HumanBodyBones.Head).position) < 0.1f);
		Host.Frames(80);
		Assert.True(Played("player1", "Base.zadnee-na stoyku"));
		Assert.True(P1.collider.enabled && P2.collider.enabled && playersclam.clamp);
		// Player1 is back on the ground at y 0.
		Assert.Equal(0f, P1.transform.position.y);

		Host.Frames(60);
		Apart(3f);
		// At 3 apart, the same key steps instead.
		Press(KeyCode.Minus);
		Host.Frames(10);
		Assert.True(Played("player1", "Base.change-step2"));
	}

	[Fact]
	public void MultiAnimInfoArmsTheLimbInItsHitWindowAndTakesQueuedComboSteps()
	{
		Open("--p1", "LeeWay", "--p1catch", "MartinCatch");
		Fight();
		Press(KeyCode.H);
		// Thirteen frames into the kick the foot is not armed yet. Eight frames later it is, and
		// twelve frames after that it is disarmed again.
		Host.Frames(12);
		Assert.Equal("Base.perednee-hit", P1.CurrentState);
		Assert.Equal("empty", Limb("player1", "Bip01 L Foot"));
		Host.Frames(8);
		Assert.Equal("hit", Limb("player1", "Bip01 L Foot"));
		Assert.True(P2.GetBool("top"));
		Assert.NotNull(P1.GetComponent<MultiAnimInfo>().Konech);
		Host.Frames(12);
		Assert.Equal("empty", Limb("player1", "Bip01 L Foot"));

		// A kick takes no queued step: J during it is dropped when Idle comes next.
		Press(KeyCode.J);
		Host.Frames(40);
		Assert.False(Played("player1", "Base.lej-hit"));
		Assert.Contains("Base.perednee-hit", Host.Log);
		// A jab chains the next queued hit without going back to Idle.
		Host.Frames(20);
		Press(KeyCode.U);
		Host.Frames(10);
		Press(KeyCode.Y);
		Host.Frames(25);
		// Newest first: the Y jab follows the U jab with no Idle between them.
		string[] plays = Host.Log.Where(l => l.StartsWith("player1 plays")).Reverse().Take(2).ToArray();
		Assert.Equal(new[] { "player1 plays Base.jab-right-v2", "player1 plays Base.jab-left-v2" }, plays);
	}

	[Fact]
	public void RendEndsAOneShotStateInIdleAndDetectNormilizedNamesTheEndingAttack()
	{
		Open("--p1", "Edmond", "--p1catch", "MartinCatch");
		Fight();
		// MultiAnimInfo leaves Ulet states on their last frame; REND does not.
		P1.AddState("Base.ulet", "Ulet", false, 1f);
		P1.Play("Base.ulet");
		// The one-second state is still playing at frame 57 and is Idle by frame 77.
		Host.Frames(57);
		Assert.Equal("Base.ulet", P1.CurrentState);
		Host.Frames(20);
		Assert.Equal("Base.Idle", P1.CurrentState);

		P1.SetInteger("hits2", 3);
		// The kick's entry is absent after 38 frames and present 10 frames later.
		Host.Frames(38);
		Assert.DoesNotContain("Base.perednee-hit", Host.Log);
		Host.Frames(10);
		Assert.Contains("Base.perednee-hit", Host.Log);
	}

	[Theory]
	[InlineData("AI", 2)]
	[InlineData("AppoAI", 2)]
	[InlineData("MartinAI", 1)]
	[InlineData("MartinAI", 2)]
	[InlineData("MartinAI", 3)]
	public void ComputerOpponentComesInAndLandsHits(string ai, int difficulty)
	{
		Open("--p1", "Edmond", "--p1catch", "MartinCatch", "--p2", ai, "--difficulty", difficulty.ToString());
		Fight();
		float start = Vector3.Distance(P1.transform.position, P2.transform.position);
		// Up to 1800 frames, 30 s, until player1 loses hp. By then the gap must have shrunk, and
		// player2 must have played a Base state with an attack word in its name.
		for (int i = 0; i < 1800 && P1.GetFloat("hp") == 100; i++) Host.Frame();
		Assert.True(P1.GetFloat("hp") < 100);
		Assert.True(Vector3.Distance(P1.transform.position, P2.transform.position) < start);
		Assert.Contains(Host.Log, l => l.StartsWith("player2 plays Base.") && new[] { "jab", "hit", "backstab", "ponojki", "kick", "teck" }.Any(l.Contains));
	}

	[Fact]
	public void CamEffectForTagCutsCloserOnAHitAndEasesBackWhenIdle()
	{
		Open("--p1", "LeeWay", "--p1catch", "MartinCatch");
		Fight();
		Vector3 first = CCamera.stnd2.position;
		Host.Frames(150);
		Press(KeyCode.Space);
		Host.Frames(120);
		Vector3 shot = CCamera.stnd2.position;
		// Space, pressed 2.5 s into the fight, moves the shot by more than 0.5.
		Assert.True(Vector3.Distance(first, shot) > 0.5f, "a key changed the shot");
		Press(KeyCode.H);
		Host.Frames(24);
		Transform c = GameObject.Find("player1/cameras").transform;
		// After a kick, stnd2 sits exactly on one of three points under player1's cameras:
		// cammiddle1, halfway between camdown1 and cammiddle1, or camclose1.
		Vector3[] close = { c.Find("cammiddle1").position, (c.Find("camdown1").position + c.Find("cammiddle1").position) / 2, c.Find("camclose1").position };
		Assert.Contains(close, p => p == CCamera.stnd2.position);
		Host.Frames(90);
		// Ninety frames later it is back within 0.05 of the earlier shot, and the camera is on it.
		Assert.True(Vector3.Distance(shot, CCamera.stnd2.position) < 0.05f);
		Assert.Equal(CCamera.stnd2.position, Camera.main.transform.position);

		Press(KeyCode.F4);
		Host.Frames(5);
		Vector3 head = P2.GetBoneTransform(HumanBodyBones.Head).position - CCamera.stnd2.position;
		// A cosine above 0.99 means the camera looks within about 8 degrees of player2's head.
		Assert.True(Vector3.Dot(CCamera.stnd2.forward, head.normalized) > 0.99f);
	}

	[Fact]
	public void PauseMenuPausesResumesAndQuitsToTheMainMenuThroughTheFade()
	{
		Open("--p1", "Edmond", "--p1catch", "MartinCatch");
		Fight();
		Menu();
		Click("");
		// Pausing sets timeScale to 0.001. Resume restores 1 and removes the window.
		Assert.Equal(0.001f, Time.timeScale);
		Assert.Contains(Host.Drawn, d => d.Kind == "Window" && d.Text == language.gamemenu);
		Click(language.resume);
		Host.Frame();
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain(Host.Drawn, d => d.Kind == "Window");
		Click("");
		Click(language.quit);
		// Quit does not load the main menu in the same frame. It loads within 120 frames, while
		// the fade is more than half dark, and timeScale is back at 1.
		Assert.DoesNotContain("Level loaded: 1 Mainmenu2", Host.Log);
		for (int i = 0; i < 120 && !Host.Log.Contains("Level loaded: 1 Mainmenu2"); i++) Host.Frame();
		Assert.Contains("Level loaded: 1 Mainmenu2", Host.Log);
		Assert.True(DisplayEF.Zatemnenie() > 0.5f);
		Assert.Equal(1f, Time.timeScale);
	}

	[Theory]
	[InlineData("", "Rematch", 0)]
	[InlineData("arcad", "Next", 0)]
	[InlineData("surv", "Rematch", 1)]
	public void F4EndsTheFightAndTheMenuOffersRematchOrNextWithTheSurvivalScore(string mode, string button, int score)
	{
		// Rows: the plain fight offers Rematch. Arcade offers Next, which moves
		// ArcadeManager.poryadok to 1. Survival shows the score, 1 after one win, as the window's
		// title.
		Open("--p1", "Edmond", "--p1catch", "MartinCatch", "--mode", mode);
		Fight();
		Menu();
		Press(KeyCode.F4);
		Window();
		Assert.Equal(1, gamemanage.win);
		Assert.Contains(Host.Drawn, d => d.Kind == "Window" && d.Text == (mode == "surv" ? language.score + score : language.gamemenu));
		Click(button == "Next" ? language.next : language.rematch);
		Host.Frame();
		// The count of two covers the first load and the one the button made.
		Assert.Equal(2, Host.Log.Count(l => l.StartsWith("Level loaded")));
		Assert.Equal(button == "Next" ? 1 : 0, ArcadeManager.poryadok);
		// The next fight starts afresh and ends with the menu again.
		Fight();
		Assert.Equal(100f, P2.GetFloat("hp"));
		Assert.False(gamemanage.Lock);
		Press(KeyCode.F4);
		Window();
		Assert.Contains(Host.Drawn, d => d.Text == (button == "Next" ? language.next : language.rematch));
	}

	[Fact]
	public void TheArenaOpenedAgainAfterQuittingAWonFightBeginsWithItsIntros()
	{
		Open("--p1", "Edmond", "--p1catch", "MartinCatch");
		Fight();
		Menu();
		Press(KeyCode.F4);
		Window();
		Click(language.quit);
		// The main menu, once its fade has cleared, opens the arena again.
		Host.Frames(180);
		// The arena opened again must run its intros and give a working pause menu.
		Application.LoadLevel("Fight");
		Host.Frame();
		Fight();
		Menu();
		Click("");
		Assert.Contains(Host.Drawn, d => d.Text == language.resume);
	}

	[Fact]
	public void LiteMenuShowsAnAdWhenItOpensAtTheEndOfTheFight()
	{
		// With --lite, the ad shows only when the menu opens at the fight's end, never on pause.
		Open("--p1", "Edmond", "--p1catch", "MartinCatch", "--lite");
		Fight();
		Menu();
		Click("");
		Assert.Contains(Host.Drawn, d => d.Kind == "Window");
		Click(language.resume);
		Assert.DoesNotContain("Video ad shown", Host.Log);
		Press(KeyCode.F4);
		Window();
		Assert.Contains("Video ad shown", Host.Log);
		Assert.Contains(Host.Drawn, d => d.Text == language.rematch);
	}

	[Fact]
	public void AdmobServicePutsTheBannerAtTheBottomOnceTheFightBegins()
	{
		Open("--p1", "Edmond", "--p1catch", "capocatch");
		GameObject ad = new GameObject("AdmobService");
		ad.AddComponent<AndroidAdMobBanner>();
		ad.AddComponent<AdmobService>().Banner = ad.GetComponent<AndroidAdMobBanner>();
		Program.Run("load Fight");
		// During 300 frames of intros, the last banner line must not be a showing at LowerCenter.
		// Once the fight is on, the last line must report the banner moved to or shown at
		// LowerCenter.
		Host.Frames(300);
		Assert.False(Host.Log.Last(l => l.StartsWith("Ad banner")).Contains("LowerCenter") && Host.Log.Last(l => l.StartsWith("Ad banner")).StartsWith("Ad banner shown"));
		Fight();
		Host.Frames(40);
		string banner = Host.Log.Last(l => l.StartsWith("Ad banner"));
		Assert.True(banner == "Ad banner moved to LowerCenter" || banner == "Ad banner shown at LowerCenter", banner);
	}
}
