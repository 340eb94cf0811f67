// The on-screen controls of the arena: the movement stick at the bottom left, the punch pad above
// the kick pad at the bottom right, as GUITextures with blank pictures, sized in pixels.
using UnityEngine;

public static class TouchPads
{
	public static void Add()
	{
		Pad<peredvijv2>("peredvijv2", "stick", 0, new Rect(40, 40, 240, 240));
		Pad<sensupravruki>("sensupravruki", "punch", 1, new Rect(-440, 180, 400, 120));
		Pad<sensupravnogi>("sensupravnogi", "kick", 1, new Rect(-440, 40, 400, 120));
	}

	/// <summary>A control anchored at the bottom left (x 0) or bottom right (x 1) of the screen.</summary>
	static void Pad<T>(string name, string picture, float x, Rect inset) where T : MonoBehaviour, new()
	{
		GameObject go = Scenes.Make(name);
		go.transform.position = new Vector3(x, 0, 0);
		go.transform.localScale = Vector3.zero;
		GUITexture g = go.AddComponent<GUITexture>();
		g.texture = Scenes.Blank(picture);
		g.pixelInset = inset;
		go.AddComponent<T>();
	}
}
