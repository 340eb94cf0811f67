// Build indexes 1 and 2, "Mainmenu2" and "Mainmenu2_Lite": the menu pictures, the fight counter,
// the hidden unlock, the last-key display and the news banners.
using UnityEngine;

public static class Menus
{
	public static void Build()
	{
		string[] items = { "Arcade", "Survival", "Multiplayer", "Settings" };
		for (int i = 0; i < items.Length; i++)
		{
			GameObject item = Scenes.Make(items[i], null, "menuitem");
			item.transform.position = new Vector3(0.5f, 0.8f - i * 0.2f, 1f);
			item.transform.localScale = new Vector3(0.3f, 0.15f, 1f);
			item.AddComponent<GUITexture>().texture = Scenes.Blank(items[i].ToLower());
		}

		// Tagged as a menu picture so that its text follows the menu's fades.
		GameObject fights = Scenes.Make("FightNum", null, "menuitem");
		fights.transform.position = new Vector3(0.2f, 0.5f, 1f);
		fights.transform.localScale = new Vector3(0.1f, 0.05f, 1f);
		fights.AddComponent<GUIText>();
		fights.AddComponent<GUITexture>().texture = Scenes.Blank("fights");
		fights.AddComponent<FightNum>().text = new GUIStyle();

		GameObject cheat = Scenes.Make("CheatCode");
		cheat.AddComponent<AudioSource>();
		cheat.AddComponent<CheatCode>().sound = Scenes.Clip("unlock");

		Scenes.Make("KeyDetect").AddComponent<KeyDetect>();

		Banners.Add();
	}
}
