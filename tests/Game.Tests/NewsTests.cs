using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// The news banners of the main menu, downloading through http_proxy from a local news server.
public class NewsTests
{
	/// <summary>No test goes out to the news host: until a test sets its own, http_proxy points at a closed port here.</summary>
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void KeepNewsLocal() { Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ClosedPort()); }

	static int ClosedPort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	/// <summary>Opens the main menu with http_proxy at the port and waits for the banners' downloads.</summary>
	static void Menu(int port)
	{
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		Host.Output = null;
		Program.Setup("Mainmenu2");
		Settle();
	}

	/// <summary>Runs frames until no banner has a coroutine running (a download ends in real time).</summary>
	static void Settle()
	{
		FieldInfo running = typeof(MonoBehaviour).GetField("coroutines", BindingFlags.Instance | BindingFlags.NonPublic);
		DateTime end = DateTime.Now.AddSeconds(15);
		do { Host.Frame(); Thread.Sleep(5); }
		while (DateTime.Now < end && new[] { "sayt", "sayt2" }.Any(b => GameObject.Find(b).GetComponents<MonoBehaviour>().Any(mb => ((IList)running.GetValue(mb)).Count > 0)));
		Assert.True(DateTime.Now < end, "downloads still running");
	}

	static Texture Shown(string banner) { return GameObject.Find(banner).renderer.sharedMaterial.mainTexture; }

	static string[] Opened() { return Host.Log.Where(l => l.StartsWith("URL opened")).ToArray(); }

	[Theory]
	[InlineData("sayt", "news1", 64, "https://news.example/UF/news1.html")]
	[InlineData("sayt2", "news2", 48, "http://news.example/UF/news2.html")]
	public void EachBannerShowsTheServedPictureAndOpensTheServedLinkOnHover(string banner, string file, int width, string link)
	{
		using (NewsServer server = new NewsServer(0, Path.Combine(AppContext.BaseDirectory, "UF")))
		{
			Menu(server.Port);
			Assert.Equal("http://news.example/UF/" + file + ".png", Shown(banner).name);
			Assert.Equal(width, Shown(banner).width);
			Host.Hover(banner);
			Settle();
			Assert.Equal(new[] { "URL opened: " + link }, Opened());
		}
	}

	[Fact]
	public void WithTheServerDownEachBannerShowsItsStandAndHoverOpensNothing()
	{
		Menu(ClosedPort());
		Assert.Same(GameObject.Find("sayt").GetComponent<sayt>().stand, Shown("sayt"));
		Assert.Same(GameObject.Find("sayt2").GetComponent<sayt2>().stand, Shown("sayt2"));
		Host.Hover("sayt");
		Settle();
		Assert.Empty(Opened());
	}

	[Fact]
	public void ALinkThatIsNotHttpOrHttpsOrIsEmptyIsIgnored()
	{
		string dir = Directory.CreateTempSubdirectory("news").FullName;
		try
		{
			using (NewsServer server = new NewsServer(0, dir))
			{
				Menu(server.Port);
				foreach (string link in new[] { "ftp://news.example/UF/news1.html", "" })
				{
					File.WriteAllText(Path.Combine(dir, "news1.txt"), link + "\n");
					Host.Hover("sayt");
					Settle();
				}
				Assert.Empty(Opened());
			}
		}
		finally { Directory.Delete(dir, true); }
	}
}
