// Build index 0, "START": the logo and loading text, the loading screen with its licence window,
// the fade overlay, the first-launch control dialog, the ad service and the missing-expansion notice.
using UnityEngine;

public static class StartScene
{
	public static void Build()
	{
		GameObject logo = Scenes.Make("LOGO");
		logo.transform.position = new Vector3(0.5f, 0.5f, 0f);
		logo.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		logo.AddComponent<GUITexture>().texture = Scenes.Blank("logo");

		// Quality_Control turns the text on in its first Update.
		Scenes.Make("load").AddComponent<GUIText>().enabled = false;

		Quality_Control quality = Scenes.Make("Quality_Control").AddComponent<Quality_Control>();
		quality.box = new GUIStyle();
		quality.text = new GUIStyle();
		quality.galka = new GUIStyle();
		quality.LiteVersion = Options.Lite;

		// The overlay covers the whole screen: its inset is half a screen off a corner, twice the size.
		GameObject fade = Scenes.Make("DisplayEF");
		fade.transform.position = new Vector3(-1f, -1f, 10f);
		fade.AddComponent<GUITexture>();
		DisplayEF ef = fade.AddComponent<DisplayEF>();
		ef.black = Scenes.Blank("black");
		ef.white = Texture2D.Blank("white", Color.white);

		ChooseControl choose = Scenes.Make("ChooseControl").AddComponent<ChooseControl>();
		choose.skin = new GUISkin();
		choose.box = new GUIStyle();
		choose.text = new GUIStyle();
		choose.choose = new GUIStyle();
		choose.TtT = new Texture2D[] { Scenes.Blank("buttons"), Scenes.Blank("swipes") };

		GameObject ads = Scenes.Make("AdmobService");
		ads.AddComponent<AdmobService>().Banner = ads.AddComponent<AndroidAdMobBanner>();

		GameObject obb = Scenes.Make("OBBNOTALLOW");
		obb.transform.position = new Vector3(0.5f, 0.5f, 20f);
		obb.transform.localScale = new Vector3(1f, 1f, 1f);
		obb.AddComponent<GUITexture>();
		OBBNOTALLOW notice = obb.AddComponent<OBBNOTALLOW>();
		notice.style = new GUIStyle();
		notice.TT = Scenes.Blank("obb notice");
	}
}
