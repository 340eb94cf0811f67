/*
 * StartRun gives each test its own temporary prefs file and locale: Open sets LC_ALL and appends
 * --prefs to the arguments, and Dispose, which xUnit calls after each test, restores LC_ALL and
 * deletes the file. StartTests starts the program with no scene named and steps frames through the
 * loading screen, frame-rate measurement, licence, controls choice and fades.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Starts the example on a fresh PlayerPrefs file in a given machine language.</summary>
public abstract class StartRun : IDisposable
{
	/// <summary>
	/// Read when the instance is created, before any Open changes it.
	/// </summary>
	readonly string oldLang = Environment.GetEnvironmentVariable("LC_ALL");
	/// <summary>
	/// The file starts empty, so a test that writes nothing launches as a first run.
	/// </summary>
	protected string prefs = Path.GetTempFileName();

	protected void Open(string lang, params string[] args)
	{
		Environment.SetEnvironmentVariable("LC_ALL", lang);
		Host.Output = null;
		Program.Setup(args.Concat(new[] { "--prefs", prefs }).ToArray());
	}

	protected static void Run(params string[] commands) { foreach (string c in commands) Program.Run(c); }
	protected static bool Drawn(string kind, string text) { return Host.Drawn.Any(d => d.Kind == kind && d.Text == text); }
	protected static bool Logged(string part) { return Host.Log.Any(l => l.Contains(part)); }

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("LC_ALL", oldLang);
		File.Delete(prefs);
	}
}

public class StartTests : StartRun
{
	[Fact]
	public void RussianLoadingScreenMeasuresTheFrameRateThenTheLicenceOpensTheMenuAndRemembersTheTick()
	{
		Open("ru_RU.UTF-8", "--fps", "10");
		Run("frames 1");
		Assert.True(Drawn("GUIText", "Загрузка..."));
		Run("frames 24");
		Assert.Equal(1, Quality_Control.GraphLevel);
		Assert.True(Quality_Control.LowPers);
		Run("frames 6");
		Assert.True(Drawn("Window", "ЛИЦЕНЗИОННОЕ СОГЛАШЕНИЕ"));
		Assert.Equal("START", Application.loadedLevelName);
		Run("press [ ]", "press Начать");
		Assert.Equal("Mainmenu2", Application.loadedLevelName);

		// Uses the same prefs file, so the saved tick must skip the licence window.
		Open("ru_RU.UTF-8", "--fps", "10");
		Run("frames 31");
		Assert.Equal("Mainmenu2", Application.loadedLevelName);
		Assert.False(Logged("Window"));
	}

	[Fact]
	public void GraphLevelFollowsTheBandOfTheMeasuredFrameRate()
	{
		// Each case is the frame rate, the expected graph level and 1 for LowPers: 15 frames a
		// second gives level 2 with LowPers, 25 gives 3 and 60 gives 4.
		foreach (int[] c in new[] { new[] { 15, 2, 1 }, new[] { 25, 3, 0 }, new[] { 60, 4, 0 } })
		{
			Open("en_US.UTF-8", "--fps", c[0].ToString());
			// Runs two and a half seconds of frames, rounded down: 15 * 5 / 2 is 37.
			Host.Frames(c[0] * 5 / 2);
			// The measured rate must match to two decimal places.
			Assert.Equal(c[0], Quality_Control.maxfps, 2);
			Assert.Equal(c[1], Quality_Control.GraphLevel);
			Assert.Equal(c[2] == 1, Quality_Control.LowPers);
		}
	}

	[Fact]
	public void LiteBuildOpensTheLiteMenuWithoutTheLicence()
	{
		Open("en_US.UTF-8", "--lite");
		Run("frames 1");
		Assert.True(Drawn("GUIText", "Loading..."));
		Run("frames 184");
		Assert.Equal("Mainmenu2_Lite", Application.loadedLevelName);
		Assert.False(Logged("LICENSE"));
	}

	[Fact]
	public void FadeCoversTheStartSceneAndClearsOverTheMenu()
	{
		File.WriteAllText(prefs, "bolsheNePokaz\t1\nstartAlready\t1\n");
		Open("en_US.UTF-8");
		Run("frames 179");
		// At frame 179 the overlay is opaque over the start scene. Two frames later the menu
		// loads, and 60 frames after that the overlay is off and Loading is true.
		GUITexture overlay = GameObject.Find("DisplayEF").guiTexture;
		Assert.True(overlay.enabled);
		Assert.Equal(1f, overlay.color.a);
		Assert.False(DisplayEF.Loading);
		Run("frames 2");
		Assert.Equal("Mainmenu2", Application.loadedLevelName);
		Assert.False(DisplayEF.Loading);
		Run("frames 60");
		Assert.False(overlay.enabled);
		Assert.True(DisplayEF.Loading);
		Assert.Equal(1f, GameObject.Find("Arcade").guiTexture.color.a);
	}

	[Fact]
	public void FirstLaunchSavesTheChosenControlsAndNoGivesTheMenuBackForGood()
	{
		File.WriteAllText(prefs, "bolsheNePokaz\t1\n");
		Open("en_US.UTF-8");
		Run("frames 183");
		Assert.True(Drawn("Window", "Choose the controls"));
		Assert.Null(GameObject.Find("Arcade"));
		Run("press swipes", "press Next");
		Assert.Equal(1, nastoykigui.upravlenie);
		Assert.Equal(1, PlayerPrefs.GetInt("uprav"));
		// No must bring the menu's Arcade back with no window left, and the reopen below shows the
		// choice was saved.
		Run("press No", "frames 2");
		Assert.NotNull(GameObject.Find("Arcade"));
		Assert.False(Logged("NullReferenceException"));
		Assert.DoesNotContain(Host.Drawn, d => d.Kind == "Window");
		Run("quit");

		Open("en_US.UTF-8");
		Run("frames 185");
		Assert.Equal("Mainmenu2", Application.loadedLevelName);
		Assert.False(Logged("Choose the controls"));
	}

	[Fact]
	public void YesFadesTheMenuIntoTheTutorialAndTheKeptBannerHidesUnderTheFade()
	{
		File.WriteAllText(prefs, "bolsheNePokaz\t1\n");
		Open("en_US.UTF-8");
		Run("frames 1");
		GameObject ads = AdmobService.Self;
		Run("frames 240");
		Assert.True(DisplayEF.Loading);
		string banner = Host.Log.Last(l => l.StartsWith("Ad banner"));
		Assert.True(banner.EndsWith("UpperRight"), banner);
		Run("press Next", "frames 2", "press Yes");
		// The log position at Yes, so the banner-hidden line must come after it.
		int yes = Host.Log.Count;
		for (int i = 0; i < 80 && Application.loadedLevelName != "Tutorial"; i++) Run("frames 1");
		Assert.Equal("Tutorial", Application.loadedLevelName);
		Assert.True(DisplayEF.Zatemnenie() >= 0.5f);
		Assert.Contains("Ad banner hidden", Host.Log.Skip(yes));
		// The same ad service object must outlive the level load.
		Assert.True(ads != null && AdmobService.Self == ads);
		Assert.Equal(1, PlayerPrefs.GetInt("startAlready"));
	}

	[Fact]
	public void MissingExpansionFileMutesTheGameAndQuitQuits()
	{
		Open("en_US.UTF-8", "--no-obb");
		Run("frames 1");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Contains(Host.Drawn, d => d.Text.StartsWith("Expansion File (.OBB) is not available"));
		Run("press Quit...");
		Assert.True(Host.QuitRequested);
	}
}
