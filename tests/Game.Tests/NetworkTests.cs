/*
 * Runs the NetworkTest scene here and in a child process and checks connection, buffered calls,
 * spawning and serialization across them. Setup loads the scene and hangs a Probe on servertest to
 * catch disconnect messages. Other starts the child, writes commands to its standard input and
 * collects its output lines, and Until advances both sides a frame at a time until a condition
 * holds. Press clicks the centre of the first drawn item with a given text and runs one frame.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// Two players over loopback: this process is one (the engine stand-in is static, one player a
// process) and the example program in a second process, fed through its standard input, is the other.
public class NetworkTests
{
	/// <summary>Takes the connection messages a scene script would get.</summary>
	class Probe : MonoBehaviour
	{
		/// <summary>
		/// Stays empty until a disconnect message arrives, and the tests wait on that change.
		/// </summary>
		public string got = "";
		void OnPlayerDisconnected(NetworkPlayer player) { got = "player " + player + " left"; }
		void OnDisconnectedFromServer(NetworkDisconnection how) { got = how.ToString(); }
	}

	internal sealed class Other : IDisposable
	{
		readonly Process process;
		readonly List<string> lines = new List<string>();

		/// <summary>Starts the example with the options given (the network test scene by default).</summary>
		public Other(params string[] options)
		{
			// The child runs Example.dll from the test's own directory with its own prefs file,
			// through the dotnet host named by DOTNET_HOST_PATH, or else dotnet on the path.
			string example = Path.Combine(AppContext.BaseDirectory, "Example.dll");
			string prefs = Path.Combine(Path.GetTempPath(), "network-test-prefs.txt");
			ProcessStartInfo start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
			{
				ArgumentList = { example, "--prefs", prefs },
				RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false,
			};
			foreach (string o in options.Length > 0 ? options : new[] { "NetworkTest" }) start.ArgumentList.Add(o);
			process = Process.Start(start);
			// Output lines arrive on another thread, so adds here and counts in Saw take the lock
			// on lines.
			process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
			process.BeginOutputReadLine();
			Send("frames 1");
		}

		public void Send(string command) { if (!process.HasExited) process.StandardInput.WriteLine(command); }
		/// <summary>
		/// Counts lines that contain the text rather than whole lines: Saw("Level loaded: 4 Fight",
		/// 2) needs two such lines.
		/// </summary>
		public bool Saw(string text, int times = 1) { lock (lines) return lines.Count(l => l.Contains(text)) >= times; }

		/// <summary>Both players run frames until the condition holds; the test fails after 30 s.</summary>
		public void Until(Func<bool> done)
		{
			DateTime end = DateTime.Now.AddSeconds(30);
			while (!done())
			{
				// The deadline is checked only while the condition is false, so a condition that
				// already holds returns at once.
				Assert.True(DateTime.Now < end, "timed out; the other program printed:\n" + string.Join("\n", lines.ToArray()));
				Host.Frame();
				Send("frames 1");
				Thread.Sleep(5);
			}
		}

		/// <summary>
		/// Kill(true) ends the whole process tree and then waits for it. After an exit it does
		/// nothing, so Dispose may follow Kill.
		/// </summary>
		public void Kill() { if (!process.HasExited) { process.Kill(true); process.WaitForExit(); } }
		public void Dispose() { Kill(); process.Dispose(); }
	}

	static Probe Setup()
	{
		Host.Output = null;
		Program.Setup("NetworkTest");
		Host.Frame();
		return GameObject.Find("servertest").AddComponent<Probe>();
	}

	static void Press(string text)
	{
		Rect r = Host.Drawn.First(d => d.Text == text).Rect;
		Host.Click(r.x + r.width / 2, r.y + r.height / 2);
		Host.Frame();
	}

	[Fact]
	public void ServertestShowsInitOnTheHostAndConnOnTheOtherUntilItLeaves()
	{
		Probe probe = Setup();
		Press("Create server");
		Assert.Equal("init", GameObject.Find("servertest").GetComponent<servertest>().text);
		Assert.True(Network.isServer);
		using (Other other = new Other())
		{
			other.Send("press Connect");
			other.Until(() => other.Saw("Box \"conn\""));
			other.Kill();
			other.Until(() => probe.got != "");
		}
		Assert.Equal("player 1 left", probe.got);
	}

	[Fact]
	public void SerializeSpawnsOnBothSidesCallsReachBothAndTheRaiseReachesTheOtherSide()
	{
		Setup();
		Press("Create server");
		GameObject ins = Host.Objects.Single(o => o.name == "ins");
		Assert.True(ins.networkView.isMine);
		// Sent before the other joins: the buffered call is replayed to it.
		Press("Interger");
		Assert.Contains("inter 0", Host.Log);
		using (Other other = new Other())
		{
			other.Send("press Connect");
			other.Until(() => other.Saw("] inter "));
			other.Send("show ins");
			other.Until(() => other.Saw("ins at"));
			other.Send("press float");
			other.Until(() => Host.Log.Any(l => l.StartsWith("floot ")) && other.Saw("] floot "));
			Host.Click(1075, 35);
			other.Until(() => other.Saw("Box \"Ping:3\""));
			// The other's joining must not spawn a second ins on this side.
			Assert.Equal(1, Host.Objects.Count(o => o.name == "ins"));
			Press("Reset");
			Assert.Equal(0, Application.loadedLevel);
			// The connection outlives level loads: a call reaches the reloaded scene's object.
			Application.LoadLevel("NetworkTest");
			Host.Frame();
			other.Send("press float");
			other.Until(() => Host.Log.Count(l => l.StartsWith("floot ")) == 2);
		}
	}

	[Fact]
	public void SeriTakesTheWritersValueOverTheReadersOwn()
	{
		// Here the roles are swapped: the other hosts and this process connects, so seri's view
		// belongs to the other.
		Probe probe = Setup();
		using (Other other = new Other())
		{
			other.Send("press Create server");
			other.Until(() => other.Saw("Box \"init\""));
			Press("Connect");
			other.Until(() => Network.isClient);
			Assert.False(GameObject.Find("seri").networkView.isMine);
			seri reader = GameObject.Find("seri").GetComponent<seri>();
			Func<object> value = () => typeof(seri).GetField("currentHealth", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(reader);
			other.Send("press bool");
			other.Until(() => value().Equals(3));
			Host.Click(1075, 325);
			Host.Frame();
			// The local change shows at once, and then the owner's value 3 overwrites it.
			Assert.Equal(6, value());
			other.Until(() => value().Equals(3));
			other.Kill();
			other.Until(() => probe.got != "");
		}
		Assert.Equal("LostConnection", probe.got);
		Assert.False(Network.isClient);
	}
}
