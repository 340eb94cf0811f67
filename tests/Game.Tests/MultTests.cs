using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// The "mult" fight over loopback: this process hosts it, a child example program joins
// (NetworkTests.Other), each fighter's network views carry it from the side that drives it and
// INGAME_MENU's RPCs carry pause, rematch and quit across.
public class MultTests
{
	static readonly string[] Fight = { "Fight", "--mode", "mult", "--p2", "Martin", "--p2catch", "MartinCatch" };

	static void Setup()
	{
		Host.Output = null;
		Program.Setup(Fight.Concat(new[] { "--host", "--prefs", Path.Combine(Path.GetTempPath(), "mult-test-prefs.txt") }).ToArray());
		Host.Frame();
	}

	/// <summary>Starts the joining program and runs both until the fight's pause button shows here.</summary>
	static NetworkTests.Other Join()
	{
		NetworkTests.Other other = new NetworkTests.Other(Fight.Concat(new[] { "--join" }).ToArray());
		try { other.Until(() => Drawn("") != null); }
		catch { other.Dispose(); throw; }
		return other;
	}

	/// <summary>A control or label; "" is the pause button.</summary>
	static GUIItem Drawn(string text) { return Host.Drawn.LastOrDefault(d => d.Text == text && d.Kind != "Window"); }

	static void Press(string text)
	{
		Rect r = Drawn(text).Rect;
		Host.Click(r.x + r.width / 2, r.y + r.height / 2);
		Host.Frame();
	}

	[Fact]
	public void PauseShowsTheOtherItsWaitMessageAndResumeReleasesIt()
	{
		Setup();
		using (NetworkTests.Other other = Join())
		{
			Press("");
			Assert.Equal(0.001f, Time.timeScale);
			other.Until(() => other.Saw("+ Label \"" + language.WaitOtherPlayer + "\""));
			Assert.False(other.Saw("Button \"" + language.resume + "\""));
			Press(language.resume);
			Assert.Equal(1f, Time.timeScale);
			other.Until(() => other.Saw("- Window \"" + language.gamemenu + "\""));
		}
	}

	/// <summary>The joiner walks player2 here; player1 strikes there, where the joiner's side takes the hit and sends the hp back.</summary>
	[Fact]
	public void EachSideSeesTheOthersFighterMoveAndStrikeAndTheStruckSideKeepsTheHp()
	{
		Setup();
		using (NetworkTests.Other other = Join())
		{
			// Both sides' intros are over: the other shows its pause button too.
			other.Until(() => cutscenes.poryadok > 5 && other.Saw("+ Button \"\" ("));
			Animator p2 = FightTests.P2;
			float x = p2.transform.position.x;
			other.Send("hold D 60");
			other.Until(() => p2.transform.position.x < x - 0.5f);
			Host.KeyDown(KeyCode.D);
			other.Until(() => p2.transform.position.x - FightTests.P1.transform.position.x < 1f);
			Host.KeyUp(KeyCode.D);
			// The other runs no frames while this side strikes: here the hit costs nothing.
			FightTests.Press(KeyCode.Y);
			Host.Frames(45);
			Assert.Equal(100f, p2.GetFloat("hp"));
			// With both running, the other side takes the next hit and its hp comes back here.
			int n = 0;
			other.Until(() => ++n > 30);
			FightTests.Press(KeyCode.Y);
			other.Until(() => p2.GetFloat("hp") == 90f);
			Assert.True(other.Saw("player1 plays Base.jab-right-v2"));
			other.Send("show player2");
			other.Until(() => other.Saw(" hp=90,"));
			// The joiner's grab key grabs with its own fighter.
			other.Send("hold R 3");
			other.Until(() => other.Saw("player2 plays catches.catch-fire"));
		}
	}

	/// <summary>The loser (player1, this side's) gets Rematch; the winner's side waits, its message on screen.</summary>
	[Fact]
	public void TheFightEndsOnBothTheLoserChoosesRematchAndItReloadsBoth()
	{
		Setup();
		using (NetworkTests.Other other = Join())
		{
			FightTests.P1.SetFloat("hp", 0);
			other.Until(() => Drawn(language.rematch) != null && other.Saw("+ Label \"" + language.WaitOtherPlayerSolution + "\""));
			Assert.Equal(2, gamemanage.win);
			Assert.True(other.Saw("+ Window \"\" (854, 0, 426, 240)"));
			Assert.False(other.Saw("Button \"" + language.rematch + "\""));
			Press(language.rematch);
			Assert.Equal(2, Host.Log.Count(l => l == "Level loaded: 4 Fight"));
			Assert.False(gamemanage.Lock);
			other.Until(() => other.Saw("Level loaded: 4 Fight", 2));
		}
	}

	[Fact]
	public void QuitTakesBothToTheMainMenuThroughTheFade()
	{
		Setup();
		using (NetworkTests.Other other = Join())
		{
			Press("");
			// The other takes the pause before the quit, as a player's two presses would come.
			other.Until(() => other.Saw("+ Label \"" + language.WaitOtherPlayer + "\""));
			Press(language.quit);
			float dark = 0;
			other.Until(() => { dark = Mathf.Max(dark, DisplayEF.Zatemnenie()); return Application.loadedLevelName == "Mainmenu2"; });
			Assert.True(dark > 0.5f);
			other.Until(() => other.Saw("Level loaded: 1 Mainmenu2"));
		}
	}

	[Fact]
	public void ADroppedConnectionShowsTheConnectionMessageNotTheWaitBeforeTheFight()
	{
		Setup();
		Assert.NotNull(Drawn(language.WaitOtherPlayer));
		using (NetworkTests.Other other = Join())
		{
			other.Kill();
			other.Until(() => Drawn(language.OnConnectionTrubble) != null);
			Host.Frames(10);
			Assert.NotNull(Drawn(language.OnConnectionTrubble));
			Assert.Null(Drawn(language.WaitOtherPlayer));
		}
	}

	/// <summary>The camera follows the fighter whose views this side owns, player1 here.</summary>
	[Fact]
	public void TheHostsCameraFollowsPlayer1Only()
	{
		Setup();
		using (NetworkTests.Other other = Join())
		{
			other.Until(() => cutscenes.poryadok > 5 && Time.time > 4);
			Host.KeyDown(KeyCode.A);
			Host.Frame();
			FieldInfo switched = typeof(Cam_EffectForTag).GetField("time", BindingFlags.NonPublic | BindingFlags.Instance);
			Assert.Equal(new object[] { Time.time, 1 / 60f }, new[] { "player1", "player2" }.Select(p => switched.GetValue(GameObject.Find(p).GetComponent<Cam_EffectForTag>())));
		}
	}
}
