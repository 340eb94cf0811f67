// The scenes in build order, and the small helpers each scene builder uses to place its objects.
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		if (Host.SceneNames.Length > 0) return;
		Host.RegisterScene("START", StartScene.Build);
		Host.RegisterScene("Mainmenu2", Menus.Build);
		Host.RegisterScene("Mainmenu2_Lite", Menus.Build);
		Host.RegisterScene("Tutorial", Arena.Build);
		Host.RegisterScene("Fight", Arena.Build);
		Host.RegisterScene("NetworkTest", NetworkScene.Build);
		Host.RegisterScene("Graphics", GraphicsScene.Build);
	}

	/// <summary>A build index, from a number or a scene name.</summary>
	public static int Index(string scene)
	{
		int i;
		if (int.TryParse(scene, out i)) return i;
		i = System.Array.FindIndex(Host.SceneNames, n => string.Equals(n, scene, System.StringComparison.OrdinalIgnoreCase));
		if (i < 0) throw new System.ArgumentException("no scene " + scene);
		return i;
	}

	public static GameObject Make(string name, GameObject parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		if (tag != null) go.tag = tag;
		return go;
	}

	/// <summary>A blank stand-in for a picture the scene would hold.</summary>
	public static Texture2D Blank(string name) { return Texture2D.Blank(name, Color.black); }

	/// <summary>A silent stand-in for a sound the scene would hold.</summary>
	public static AudioClip Clip(string name) { return new AudioClip { name = name }; }
}
