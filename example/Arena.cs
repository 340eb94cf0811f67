// The fight arena, also used for the Tutorial: the two fighters with the Bip01 rig, their Animator
// set up as the fighters' controller asset would set it, and the places, cameras and managers the
// fight scripts look up. Each fighter's controller and throw script come from the command line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Arena
{
	/// <summary>
	/// An attack of the controller asset: the parameter and value that start it and its state; for
	/// MultiAnimInfo the limb it arms, the opponent's guard side (0 left, 1 right, 2 down, 3 top,
	/// 4 front), its hit window and whether more hits chain from it.
	/// </summary>
	class Attack
	{
		public string param, state, limb;
		public int value, side;
		public float from, to;
		public bool chain;
		public Attack(string param, int value, string state, string limb = null, int side = 0, float from = 0, float to = 0, bool chain = false)
		{
			this.param = param; this.value = value; this.state = state; this.limb = limb;
			this.side = side; this.from = from; this.to = to; this.chain = chain;
		}
	}

	static readonly Attack[] attacks =
	{
		new Attack("hits", 1, "Base.jab-right-v2", "pruka", 4, 0.3f, 0.6f, true),
		new Attack("hits", 2, "Base.jab-left-v2", "lruka", 4, 0.3f, 0.6f, true),
		new Attack("hits", 3, "Base.pronosniypravoyrukoy"),
		new Attack("hits", 4, "Base.pronosniylevoyrukoy"),
		new Attack("hits", 5, "Base.jab-right-v2"),
		new Attack("hits", 6, "Base.jab-left-v2"),
		new Attack("hits2", 3, "Base.perednee-hit", "lnoga", 3, 0.4f, 0.7f),
		new Attack("hits2", 4, "Base.lej-hit", "pnoga", 3, 0.4f, 0.7f),
		new Attack("hits2", 5, "Base.backstab", "pnoga", 1, 0.4f, 0.7f),
		new Attack("hits2", 6, "Base.s ponojki", "pnoga", 2, 0.3f, 0.6f),
		new Attack("hits2", 7, "Base.back-around-kick", "pnoga", 1, 0.4f, 0.7f),
		new Attack("hits2", 8, "Base.teck-vverhpravoy", "pnoga", 2, 0.3f, 0.6f),
		new Attack("hits2", 9, "Base.teck-vverhlevoy", "lnoga", 2, 0.3f, 0.6f),
		new Attack("combo", 1, "Base.pronosniylevoyrukoy"),
	};

	/// <summary>The anchors the throw scripts and Cam_EffectForTag find under Bip01/cameras.</summary>
	static readonly string[] anchors = ("camclose1 camclose11 camclose2 camclose22 camclose3 camclose4 camclose5 camclose6 camdown1 camdown2 camdown33 " +
		"cammiddle1 cammiddle2 cammiddle22 cammiddle4 camtop1 camtop11 camtop2 camtop22 camtop23 camtop233 camtop3 camtop33 camtop4 oppos oppos2").Split(' ');

	public static void Build()
	{
		KeptFade();
		GameObject centre = Place("centre", Vector3.zero, Vector3.right);
		Place("stnd2", new Vector3(0, 1.6f, -4f), Vector3.forward).transform.LookAt(centre.transform.position + Vector3.up);
		Place("cut1", new Vector3(-2f, 0, 0), Vector3.right);
		Place("cut2", new Vector3(2f, 0, 0), -Vector3.right);
		Place("clamp1", new Vector3(-10f, 0, 0), Vector3.right);
		Place("clamp2", new Vector3(10f, 0, 0), -Vector3.right);
		// The ground the fighters stand on: its top at y 0.
		BoxCollider floor = Place("floor", Vector3.zero, Vector3.right).AddComponent<BoxCollider>();
		floor.center = new Vector3(0, -0.5f, 0);
		floor.size = new Vector3(40f, 1f, 40f);

		// Prefabs are kept under an inactive holder, out of the running scene.
		GameObject prefabs = Scenes.Make("prefabs");
		prefabs.SetActive(false);
		Animator a1 = Fighter("player1", -1.5f, Options.Player1, Options.Player1Catch, prefabs);
		Animator a2 = Fighter("player2", 1.5f, Options.Player2, Options.Player2Catch, prefabs);
		Controller(a1, a2);
		Controller(a2, a1);

		GameObject cam = Scenes.Make("Main Camera", null, "MainCamera");
		cam.transform.position = GameObject.Find("stnd2").transform.position;
		cam.AddComponent<Camera>();
		cam.AddComponent<CCamera>();

		GameObject manager = Scenes.Make("Levelmanager");
		manager.AddComponent<cutscenes>();
		manager.AddComponent<gamemanage>();
		manager.AddComponent<Timer>();
		manager.AddComponent<playersclam>();
		manager.AddComponent<ArcadeManager>();

		Effect effect = Scenes.Make("Effect").AddComponent<Effect>();
		effect.bloodp = Scenes.Make("blood", prefabs);
		effect.tokp = Scenes.Make("tok", prefabs);

		GameObject menu = Scenes.Make("menu");
		menu.AddComponent<NetworkView>();
		if (Quality_Control.isLite)
		{
			INGAME_MENU_Lite m = menu.AddComponent<INGAME_MENU_Lite>();
			m.skin = new GUISkin(); m.style = new GUIStyle(); m.button = new GUIStyle(); m.MultLOG = new GUIStyle();
		}
		else
		{
			INGAME_MENU m = menu.AddComponent<INGAME_MENU>();
			m.skin = new GUISkin(); m.style = new GUIStyle(); m.button = new GUIStyle(); m.MultLOG = new GUIStyle();
		}
		TouchPads.Add();
	}

	/// <summary>The fade that the start scene keeps across levels, made here when the arena is opened first.</summary>
	static void KeptFade()
	{
		if (Host.Objects.Any(o => o.GetComponent<DisplayEF>() != null)) return;
		GameObject fade = Scenes.Make("fade");
		fade.AddComponent<GUITexture>();
		DisplayEF ef = fade.AddComponent<DisplayEF>();
		ef.black = Scenes.Blank("black");
		ef.white = Texture2D.Blank("white", Color.white);
	}

	static GameObject Place(string name, Vector3 position, Vector3 forward)
	{
		GameObject go = Scenes.Make(name);
		go.transform.position = position;
		go.transform.forward = forward;
		return go;
	}

	static Animator Fighter(string name, float x, string controller, string thrower, GameObject prefabs)
	{
		GameObject f = Scenes.Make(name);
		f.transform.position = new Vector3(x, 0, 0);
		f.transform.rotation = Quaternion.LookRotation(new Vector3(-x, 0, 0));
		Transform hand = Rig(f);
		// The body's mesh: a blank placeholder renderer.
		Bone("body", f, 0, 0, 0).AddComponent<Renderer>();
		Animator a = f.AddComponent<Animator>();
		f.AddComponent<Collider>();
		f.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
		f.AddComponent<AudioSource>();
		// Two network views carry the fighter to the other program: one observes its Transform, one its Animator.
		foreach (Component observed in new Component[] { f.transform, a })
		{
			NetworkView view = f.AddComponent<NetworkView>();
			view.observed = observed;
			// In a mult fight player2 is the joining player's, as the connection setup would leave it.
			if (name == "player2" && Viborpers.rejim == "mult") view.GiveTo(1);
		}
		f.AddComponent<MultiAnimInfo>().animInfo = Table();
		Script(f, controller, hand, prefabs);
		// Every controller sends Catch on its grab: a throw script that has none (MartinCatch, Martin's
		// shoulder throw) comes beside the default one, and a Martin carries MartinCatch beside his.
		if (Script(f, thrower, hand, prefabs).GetType().GetMethod("Catch", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) == null)
			Script(f, Options.DefaultCatch, hand, prefabs);
		if (controller == "Martin" && thrower != "MartinCatch") Script(f, "MartinCatch", hand, prefabs);
		f.AddComponent<salterfalls>();
		f.AddComponent<blok>();
		f.AddComponent<Cam_EffectForTag>();
		f.AddComponent<REND>();
		f.AddComponent<DetectNormilized>();
		f.AddComponent<Visibility>();
		return a;
	}

	/// <summary>Adds a script by its class name, with blank stand-ins for its sounds and prefabs.</summary>
	static Component Script(GameObject f, string name, Transform hand, GameObject prefabs)
	{
		Type t = typeof(Quality_Control).Assembly.GetType(name);
		if (t == null || !t.IsSubclassOf(typeof(MonoBehaviour))) throw new ArgumentException("no script " + name);
		Component c = f.AddComponent(t);
		foreach (FieldInfo fi in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (fi.FieldType == typeof(AudioClip)) fi.SetValue(c, Scenes.Clip(fi.Name));
			// Ralph's batons are held in the hand; the other objects are prefabs.
			else if (fi.FieldType == typeof(GameObject)) fi.SetValue(c, Scenes.Make(fi.Name, fi.Name.StartsWith("Dubinka") ? hand.gameObject : prefabs));
		}
		return c;
	}

	/// <summary>The Bip01 rig standing about 1.8 high, facing its local forward; "empty"-tagged hit objects sit at the hands, feet and head. Returns the right hand.</summary>
	static Transform Rig(GameObject f)
	{
		GameObject bip = Bone("Bip01", f, 0, 1f, 0);
		GameObject spine = Bone("Bip01 Spine", Bone("Bip01 Pelvis", bip, 0, 0, 0), 0, 0.1f, 0);
		foreach (string side in new[] { "L", "R" })
		{
			float x = side == "L" ? -0.1f : 0.1f;
			GameObject foot = Bone("Bip01 " + side + " Foot", Bone("Bip01 " + side + " Calf", Bone("Bip01 " + side + " Thigh", spine, x, -0.15f, 0), 0, -0.45f, 0.1f), 0, -0.45f, 0.15f);
			Hit(foot, 0.1f);
		}
		GameObject spine3 = Bone("Bip01 Spine3", Bone("Bip01 Spine2", Bone("Bip01 Spine1", spine, 0, 0.1f, 0), 0, 0.1f, 0), 0, 0.1f, 0);
		spine3.AddComponent<Collider>();
		GameObject neck = Bone("Bip01 Neck", spine3, 0, 0.1f, 0);
		GameObject hand = null;
		foreach (string side in new[] { "L", "R" })
		{
			float x = side == "L" ? -0.15f : 0.15f;
			GameObject clavicle = Bone("Bip01 " + side + " Clavicle", neck, x, 0, 0);
			hand = Bone("Bip01 " + side + " Hand", Bone("Bip01 " + side + " Forearm", Bone("Bip01 " + side + " UpperArm", clavicle, 0, -0.05f, 0.05f), 0, -0.1f, 0.15f), 0, 0, 0.15f);
			Hit(hand, 0.05f);
		}
		Hit(Bone("Bip01 Head", neck, 0, 0.15f, 0), 0.1f);
		GameObject cameras = Bone("cameras", bip, 0, 0, 0);
		foreach (string n in anchors)
		{
			Vector3 p = n.StartsWith("camtop") ? new Vector3(1.5f, 2f, 0.5f) : n.StartsWith("camdown") ? new Vector3(1.5f, -0.7f, 1f)
				: n.StartsWith("cammiddle") ? new Vector3(2.5f, 0.3f, 1.2f) : n == "oppos" ? new Vector3(0, -1f, 1.2f) : n == "oppos2" ? new Vector3(0, -1f, 2.5f)
				: new Vector3(1.2f, 0.5f, 1f);
			Bone(n, cameras, p.x, p.y, p.z);
		}
		return hand.transform;
	}

	static GameObject Bone(string name, GameObject parent, float x, float y, float z)
	{
		GameObject b = Scenes.Make(name, parent);
		b.transform.localPosition = new Vector3(x, y, z);
		b.transform.localRotation = Quaternion.identity;
		return b;
	}

	static void Hit(GameObject limb, float ahead) { Bone("hit", limb, 0, 0, ahead).tag = "empty"; }

	/// <summary>One MultiAnimInfo row for each attack state that arms a limb.</summary>
	static List<AnimInfo> Table()
	{
		List<AnimInfo> rows = new List<AnimInfo>();
		foreach (Attack at in attacks.Where(a => a.limb != null))
			rows.Add(new AnimInfo
			{
				StateName = at.state, StateNameHash = Animator.StringToHash(at.state), side = at.side, konech = at.limb,
				starthit = at.from, endhit = at.to,
				transist = at.chain ? new List<Transits> { new Transits { Property = "hits", Value = 1, parameter = "hits" } } : new List<Transits>()
			});
		return rows;
	}

	static float Norm(Animator a) { return a.GetCurrentAnimatorStateInfo(0).normalizedTime; }
	static bool Alive(Animator a) { return a.GetFloat("hp") > 0; }
	static bool Caught(Animator a) { return a.GetCurrentAnimatorStateInfo(0).IsTag("catch"); }

	/// <summary>The root motion of walking: forward by vperedfl above 0.5, back below; the bodies' colliders stop a fighter at the other.</summary>
	static Vector3 Walk(Animator a, Animator op, float v)
	{
		if (v > 0 && a.collider.enabled && op.collider.enabled && Vector3.Distance(a.transform.position, op.transform.position) < 0.8f) v = 0;
		return new Vector3(0, 0, v * 2f);
	}

	/// <summary>The states of the "catches" values: grab 2/3, throws up to 43, intros 44 to 53, victories 54 to 67 and the loser's 100/101, a throw's blow 102, a broken grab 90/91.</summary>
	static string Catches(int v) { return v == 91 ? "catches.cancel" : "catches.c" + v; }

	/// <summary>
	/// The victories by their "catches" value, with the seconds at which their script ends the scene
	/// (cyruscatch and brcatch stop time there for the menu).
	/// </summary>
	static readonly Dictionary<int, float> victories = new Dictionary<int, float>
	{
		{ 54, 7f }, { 55, 7f }, { 57, 10f }, { 59, 10f }, { 61, 13f }, { 62, 10f }, { 63, 7f }, { 64, 9f }, { 65, 13f }, { 67, 17f },
	};

	/// <summary>The states that follow a throw (by its "catches" value) and that its script waits for to reset the camera.</summary>
	static readonly Dictionary<int, string> followUps = new Dictionary<int, string>
	{
		{ 4, "catches.roll" }, { 16, "catches.roll" }, { 12, "catches.roll" }, { 18, "catches.roll2" }, { 36, "catches.walkback2" },
		{ 8, "catches.RUUn" }, { 32, "catches.walkback" }, { 26, "catches.vstal2" }, { 14, "catches.iidle" }, { 42, "catches.sprite2" },
	};

	/// <summary>
	/// A victory's clip and MultiAnimInfo's fade to Idle (from 0.98, over 0.2 of the clip) are over, and the
	/// winner out of its "catch" state, just before its script ends the scene. undercatch's throw 24/25
	/// lasts past the 7 s its script hides the thrower for.
	/// </summary>
	static float Length(int v)
	{
		if (victories.ContainsKey(v)) return victories[v] / 1.2f;
		return v <= 3 ? 1.2f : v == 24 || v == 25 ? 8f : v <= 43 ? 3f : v <= 53 ? 5f : v <= 67 || v >= 100 && v <= 101 ? 8f : v == 102 ? 0.6f : 1f;
	}

	/// <summary>The fighters' controller asset: its parameters, states and transitions, in the order it tries them.</summary>
	static void Controller(Animator a, Animator op)
	{
		a.SetFloat("hp", 100f);
		a.SetFloat("vperedfl", 0.5f);
		a.AddState("Base.Idle", "idle", true, 1f, x => Walk(x, op, x.GetFloat("vperedfl") - 0.5f));
		a.AddState("Base.roll", "idle2", false, 0.8f, x => Walk(x, op, Mathf.Clamp(x.GetFloat("vperedfl") - 0.5f, -1f, 1f) * 1.5f));
		a.AddState("Base.flip", "idle2", false, 0.8f, x => Walk(x, op, Mathf.Clamp(x.GetFloat("vperedfl") - 0.5f, -1f, 1f) * 1.5f));
		a.AddState("Base.blok", "blok", true);
		a.AddState("pack.DIE", "", true, 2f);
		a.AddState("catches.catch-fire", "catch", false, 0.6f);
		a.AddState("Base.catch[plechi-blansh]-salt1", "", false, 1.5f);
		a.AddState("catches.catch[plechi-blansh]-salt2", "catch", false, 1.5f);
		a.AddState("Base.change-step2", "", false, 0.6f);
		a.AddState("Base.zadnee-na stoyku", "", false, 0.6f);
		foreach (Attack at in attacks) a.AddState(at.state, "", false, 0.7f);
		int[] catches = Enumerable.Range(2, 66).Concat(new[] { 90, 91, 100, 101, 102 }).ToArray();
		// The loser's states 100 and 101 hold it down until the next fight; a blow (102) comes at
		// once, and the loser lies in 101 again after it.
		foreach (int v in catches) a.AddState(Catches(v), "catch", v == 100 || v == 101, Length(v));
		foreach (string s in followUps.Values.Distinct()) a.AddState(s, "catch", false, 1f);

		foreach (int v in catches) a.AddTransition(null, Catches(v), x => x.GetInteger("catches") == v, v == 102 ? 0.01f : 0.1f);
		foreach (var f in followUps) a.AddTransition(Catches(f.Key), f.Value, x => Norm(x) >= 0.9f);
		a.AddTransition("catches.c102", "catches.c101", x => Norm(x) >= 0.9f);
		a.AddTransition("Base.catch[plechi-blansh]-salt1", "Base.change-step2", x => x.GetInteger("catches") == 180);
		a.AddTransition("Base.catch[plechi-blansh]-salt1", "Base.zadnee-na stoyku", x => Norm(x) >= 0.95f);
		a.AddTransition(null, "pack.DIE", x => !Alive(x) && !Caught(x));
		a.AddTransition("pack.DIE", "Base.Idle", x => Alive(x) && x.GetBool("vstaet"));
		a.AddTransition(null, "catches.catch-fire", x => Alive(x) && x.GetBool("catch") && !Caught(x));
		// An attack follows another only after the other's hit window, and on "hits" only from the jabs
		// that chain on it: the other attacks go on only on "hits2" or "combo", as the "hits" of the jabs
		// before them is still set until "off" clears it.
		string[] others = attacks.Select(at => at.state).Except(attacks.Where(at => at.chain).Select(at => at.state)).ToArray();
		foreach (Attack at in attacks)
			a.AddTransition(null, at.state, x => Alive(x) && !Caught(x) && (Norm(x) >= 0.7f || !x.GetCurrentAnimatorStateInfo(0).IsTag("")) && x.GetInteger(at.param) == at.value
				&& (at.param != "hits" || !others.Contains(x.CurrentState)), 0.1f, at.param == "combo" ? "combo1" : "");
		// The exit ends with the clip, so each attack stays past 0.96 for at least a fixed step.
		foreach (string s in attacks.Select(at => at.state).Distinct().Concat(new[] { "Base.zadnee-na stoyku", "Base.change-step2" }))
			a.AddTransition(s, "Base.Idle", x => Norm(x) >= 0.9f, 0.1f, "off");
		a.AddTransition("Base.Idle", "Base.blok", x => Alive(x) && x.GetBool("blok"));
		a.AddTransition("Base.blok", "Base.Idle", x => !x.GetBool("blok"));
		// A held Q or E takes vniz toward -1; a light touch crouch is about 0.35.
		a.AddTransition("Base.Idle", "Base.roll", x => Alive(x) && x.GetFloat("vniz") > 0.4f);
		a.AddTransition("Base.Idle", "Base.flip", x => Alive(x) && x.GetFloat("vniz") < -0.4f);
	}
}
