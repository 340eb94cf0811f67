// The graphics tools scene: the small scripts that work on textures, effects and scene objects,
// each on the objects and fields an editor would have given it.
using System.IO;
using UnityEngine;

public static class GraphicsScene
{
	public static void Build()
	{
		// A small player1: the body and the shoes (tagged Noga) stand in the decal's view, the
		// hand beside it out of view. CreateDec paints the decal on it; Renderr shows the body.
		GameObject player1 = Scenes.Make("player1");
		Painted("salt_7", player1, new Vector3(0, 1, 0), "Body");
		Painted("Obuv", player1, new Vector3(0, 0.2f, 0), "Shoes").tag = "Noga";
		Painted("Hand", player1, new Vector3(4, 1, 0), "Hand");
		GameObject decal = Scenes.Make("Decal");
		decal.transform.position = new Vector3(0, 1, -5);
		Projector projector = decal.AddComponent<Projector>();
		projector.orthographicSize = 1;
		projector.material.name = "Decal";
		CreateDec dec = decal.AddComponent<CreateDec>();
		dec.Obj = player1;
		dec.Decal = Scenes.Blank("Tattoo");
		dec.Empty = Scenes.Blank("Empty");
		Scenes.Make("DebugView").AddComponent<Renderr>();
		Painted("Poster", null, new Vector3(0, 5, 10), "Poster").AddComponent<ShowTex>();

		// SaveTex writes into the data folder, which a player's build carries.
		Directory.CreateDirectory(Path.Combine(Application.dataPath, "persiki", "Meshes"));
		SaveTex save = Scenes.Make("FaceSaver").AddComponent<SaveTex>();
		save.TT = Texture2D.Blank("Face", new Color(0.8f, 0.6f, 0.5f));
		save.Prefix = "Martin_";
		save.Name = "face";

		// Water with a mirror reflection and a puddle without one.
		foreach (string name in new[] { "Water", "Puddle" })
		{
			GameObject water = Painted(name, null, new Vector3(0, -1, 0), name);
			if (name == "Water") water.AddComponent<MirrorReflection>();
			PartQual q = water.AddComponent<PartQual>();
			q.TTT = Scenes.Blank("Reflection");
			q.eTTT = Scenes.Blank("No reflection");
		}

		GameObject cam = Scenes.Make("Camera", null, "MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<TiltShift>();
		cam.AddComponent<CameraEffectsLens>();

		LightmapSettings.lightmaps = new[] { new LightmapData { lightmapFar = Scenes.Blank("LightmapFar-0"), lightmapNear = Scenes.Blank("LightmapNear-0") } };
		Scenes.Make("Lightmaps").AddComponent<LightMap>();

		GameObject clouds = Scenes.Make("Clouds");
		clouds.AddComponent<ParticleSystem>();
		clouds.AddComponent<CloudPlayBack>();
		GameObject cloud = Scenes.Make("clod");
		cloud.AddComponent<Rigidbody>().useGravity = false;
		cloud.AddComponent<clod>();

		// cam 1 with its three stand points, and homa whose child camchild takes them.
		GameObject camchild = Scenes.Make("camchild", Scenes.Make("cam 1"));
		for (int i = 1; i <= 3; i++) Scenes.Make("stndpos" + i, camchild).transform.localPosition = new Vector3(i, 0, 0);
		GameObject homa = Scenes.Make("homa");
		homa.transform.position = new Vector3(20, 0, 0);
		Scenes.Make("camchild", homa);
		EqualTest eq = Scenes.Make("EqualTest").AddComponent<EqualTest>();
		eq.homa = homa;
		eq.empty = Scenes.Make("empty");

		// grusha with two background figures: one near her, one farther than 2.5 units.
		GameObject grusha = Scenes.Make("grusha");
		grusha.transform.position = new Vector3(-10, 0, 0);
		foreach (float x in new[] { -12f, -14f })
		{
			GameObject figure = Scenes.Make(x > -13 ? "MartinNear" : "MartinFar");
			figure.transform.position = new Vector3(x, 0, 1);
			figure.AddComponent<Animator>();
			figure.AddComponent<MartinBackGroundControl>().grusha = grusha.transform;
		}
	}

	/// <summary>An object with a renderer whose material holds a blank main texture.</summary>
	static GameObject Painted(string name, GameObject parent, Vector3 position, string texture)
	{
		GameObject go = Scenes.Make(name, parent);
		go.transform.position = position;
		Renderer r = go.AddComponent<Renderer>();
		r.sharedMaterial.name = name;
		r.sharedMaterial.mainTexture = Scenes.Blank(texture);
		return go;
	}
}
