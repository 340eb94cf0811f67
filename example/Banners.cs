// The news banners of the main menus: sayt and sayt2, each a quad with a renderer for the
// downloaded picture, a collider for the mouse and its stand picture for when the download fails.
using UnityEngine;

public static class Banners
{
	public static void Add()
	{
		Banner("sayt", -4f).AddComponent<sayt>().stand = Scenes.Blank("stand");
		Banner("sayt2", 4f).AddComponent<sayt2>().stand = Scenes.Blank("stand");
	}

	static GameObject Banner(string name, float x)
	{
		GameObject go = Scenes.Make(name);
		go.transform.position = new Vector3(x, -3f, 5f);
		Renderer r = go.AddComponent<Renderer>();
		r.size = new Vector3(4f, 1f, 0f);
		r.sharedMaterial = new Material { name = name };
		go.AddComponent<Collider>();
		return go;
	}
}
