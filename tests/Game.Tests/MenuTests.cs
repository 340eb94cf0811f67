/*
 * Opens the main menu through StartRun with a prepared prefs file, touches or keys, then checks
 * what is drawn, logged and stored in PlayerPrefs.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : StartRun
{
	[Fact]
	public void FightCounterAndSurvivalRecordComeFromPrefsAndHideAtZero()
	{
		// The prefs file holds one tab-separated key and value per line, and an empty file leaves
		// both counters at zero.
		File.WriteAllText(prefs, "FN\t3\nSurvCount\t12\n");
		Open("en_US.UTF-8", "Mainmenu2");
		Run("frames 1");
		Assert.True(Drawn("GUIText", language.fightsnum + 3));
		Assert.True(Drawn("Label", language.survival + ": 12"));

		File.WriteAllText(prefs, "");
		Open("en_US.UTF-8", "Mainmenu2");
		Run("frames 1");
		Assert.Null(GameObject.Find("FightNum"));
		Assert.DoesNotContain(Host.Drawn, d => d.Kind == "Label" && d.Text.StartsWith(language.survival));
	}

	[Fact]
	public void SixQuickThreeFingerTapsUnlockWithItsSound()
	{
		Open("en_US.UTF-8", "Mainmenu2");
		// Six three-finger touches with no frames between them fall inside the one-second window.
		for (int i = 0; i < 6; i++) Run("touch 100,100 200,100 300,100 1");
		Assert.Equal(10, PlayerPrefs.GetInt("arcado"));
		Assert.Equal(10, PlayerPrefs.GetInt("arcad"));
		Assert.Contains("Sound unlock from CheatCode", Host.Log);
	}

	[Fact]
	public void TapsMoreThanASecondApartOrAnEarlierUnlockLeaveTheCodeClosed()
	{
		Open("en_US.UTF-8", "Mainmenu2");
		for (int i = 0; i < 6; i++) Run("touch 100,100 200,100 300,100 1", "frames 70");
		Assert.Equal(0, PlayerPrefs.GetInt("arcado"));

		// With arcado already saved, the CheatCode component is gone after one frame.
		File.WriteAllText(prefs, "arcado\t8\n");
		Open("en_US.UTF-8", "Mainmenu2");
		Run("frames 1");
		Assert.Null(GameObject.Find("CheatCode").GetComponent<CheatCode>());
	}

	[Fact]
	public void KeyDetectShowsTheLastKeyPressed()
	{
		Open("en_US.UTF-8", "Mainmenu2");
		Run("hold A 1", "hold Space 1");
		Assert.True(Drawn("Box", "Space"));
		Assert.Contains("Detected key code: A", Host.Log);
	}
}
