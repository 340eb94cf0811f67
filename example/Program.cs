// The host's part of the game: it registers the scenes in build order, starts one, runs frames,
// reads one command a line on standard input and prints what the game shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	static List<string> shown = new List<string>();

	public static void Main(string[] args)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture; // numbers print alike whatever the machine's language
		Host.Output = line => Console.WriteLine("[" + Host.FrameCount + "] " + line);
		Setup(args);
		string command;
		while (!Host.QuitRequested && (command = Console.ReadLine()) != null)
		{
			try { Run(command); }
			catch (Exception e) { Console.WriteLine("? " + e.Message); }
		}
		PlayerPrefs.Save();
	}

	/// <summary>Reads the options, registers the scenes and opens the first one.</summary>
	public static void Setup(params string[] args)
	{
		Options.Parse(args);
		Scenes.Register();
		Host.Restart(typeof(Quality_Control).Assembly);
		shown = new List<string>();
		Options.Apply();
		// A joining player opens the scene once connected, as the main menu would (see Frames).
		if (Options.Net != "join" || Network.connections.Length == 0) Host.Start(Scenes.Index(Options.Scene));
		Host.Print("Scenes: " + string.Join(", ", Host.SceneNames));
	}

	/// <summary>Carries out one command of the player.</summary>
	public static void Run(string command)
	{
		string[] w = command.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		switch (w[0])
		{
			case "frames":
				Frames(w.Length > 1 ? int.Parse(w[1]) : 1);
				break;
			case "hold":
				// hold KEY[,KEY...] [frames]: the keys go down together and come up together.
				KeyCode[] keys = w[1].Split(',').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true)).ToArray();
				foreach (KeyCode key in keys) Host.KeyDown(key);
				Frames(w.Length > 2 ? int.Parse(w[2]) : 1);
				foreach (KeyCode key in keys) Host.KeyUp(key);
				break;
			case "touch":
				// touch x,y [x,y ...] [frames]: fingers at GUI points (origin top left).
				int n = w.Length > 2 && !w[w.Length - 1].Contains(",") ? int.Parse(w[w.Length - 1]) : 1;
				Host.Fingers(w.Skip(1).Where(p => p.Contains(",")).Select(ScreenPoint).ToArray());
				Frames(n);
				Host.Fingers();
				Frames(1);
				break;
			case "click":
				Host.Click(Num(w[1]), Num(w[2]));
				Frames(1);
				break;
			case "press":
				string text = command.Trim().Substring(6).Trim();
				GUIItem item = Host.Drawn.LastOrDefault(i => i.Text == text) ?? Host.Drawn.LastOrDefault(i => i.Text.Contains(text));
				if (item == null) { Console.WriteLine("? nothing drawn reads " + text); break; }
				Host.Click(item.Rect.x + item.Rect.width / 2, item.Rect.y + item.Rect.height / 2);
				Frames(1);
				break;
			case "hover":
				Host.Hover(w[1]);
				Frames(1);
				break;
			case "state":
				// state OBJECT STATE [TAG]
				Animator a = Find(w[1]).GetComponent<Animator>();
				if (w.Length > 3) a.AddState(w[2], w[3]);
				a.Play(w[2]);
				break;
			case "param":
				SetParameter(Find(w[1]).GetComponent<Animator>(), w[2], w[3]);
				break;
			case "load":
				int level;
				if (int.TryParse(w[1], out level)) Application.LoadLevel(level); else Application.LoadLevel(w[1]);
				Frames(1);
				break;
			case "pause":
				Host.Broadcast("OnApplicationPause", w[1] == "on");
				break;
			case "show":
				Show(Find(w[1]), w.Length > 2 ? w[2] : null);
				break;
			case "wait":
				// Real time passes, e.g. for a download, while no frame runs.
				System.Threading.Thread.Sleep((int)(Num(w[1]) * 1000));
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				Console.WriteLine("? commands: frames N, hold KEY[,KEY...] N, touch x,y [x,y...] N, click X Y, press TEXT, hover NAME, state OBJ STATE [TAG], param OBJ NAME VALUE, load LEVEL, pause on|off, show NAME [COMPONENT], wait SECONDS, quit");
				break;
		}
	}

	/// <summary>Runs frames and prints what the GUI draws whenever that changes.</summary>
	public static void Frames(int n)
	{
		for (int i = 0; i < n && !Host.QuitRequested; i++)
		{
			if (Application.loadedLevel < 0 && Network.isClient) Host.Start(Scenes.Index(Options.Scene));
			Host.Frame();
			List<string> now = Host.Drawn.Select(d => d.ToString()).ToList();
			foreach (string gone in shown.Except(now)) Host.Print("- " + gone);
			foreach (string added in now.Except(shown)) Host.Print("+ " + added);
			shown = now;
		}
	}

	static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static Vector2 ScreenPoint(string p)
	{
		string[] xy = p.Split(',');
		return new Vector2(Num(xy[0]), Screen.height - Num(xy[1]));
	}

	static GameObject Find(string name)
	{
		GameObject go = Host.Objects.FirstOrDefault(o => o.name == name) ?? GameObject.Find(name);
		if (go == null) throw new ArgumentException("no object " + name);
		return go;
	}

	static void SetParameter(Animator a, string name, string value)
	{
		object old;
		a.Parameters.TryGetValue(name, out old);
		bool b;
		if (old is bool || old == null && bool.TryParse(value, out b)) a.SetBool(name, bool.Parse(value));
		else if (old is float || old == null && value.Contains(".")) a.SetFloat(name, Num(value));
		else a.SetInteger(name, int.Parse(value));
	}

	static void Show(GameObject go, string component)
	{
		Console.WriteLine(go.name + " at " + go.transform.position + " tag " + go.tag + (go.activeInHierarchy ? "" : " (inactive)"));
		Animator a = go.GetComponent<Animator>();
		if (a != null)
		{
			AnimatorStateInfo s = a.GetCurrentAnimatorStateInfo(0);
			Console.WriteLine("  state " + a.CurrentState + " time " + s.normalizedTime.ToString("0.00") + (a.IsInTransition(0) ? " in transition" : ""));
			Console.WriteLine("  " + string.Join(", ", a.Parameters.Select(p => p.Key + "=" + p.Value)));
		}
		foreach (Component c in go.GetComponents<Component>())
		{
			Behaviour b = c as Behaviour;
			Console.WriteLine("  " + c.GetType().Name + (b != null && !b.enabled ? " (off)" : ""));
			if (c.GetType().Name != component) continue;
			foreach (var f in c.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly))
				Console.WriteLine("    " + f.Name + " = " + f.GetValue(f.IsStatic ? null : c));
		}
	}
}
