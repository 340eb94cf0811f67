/*
 * Loads the Graphics scene with the given options and, after one or a few frames, checks what its
 * scripts did to textures, materials, image effects and objects. Open clears the output hook and
 * puts the scene name in front of the options before calling Program.Setup, so each test, and each
 * Open within a test, starts over. Tex reads the main texture of an object's shared material by
 * hierarchy path.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GraphicsTests
{
	static void Open(params string[] options)
	{
		Host.Output = null;
		Program.Setup(new[] { "Graphics" }.Concat(options).ToArray());
	}

	static Texture Tex(string path) { return GameObject.Find(path).renderer.sharedMaterial.mainTexture; }

	[Fact]
	public void CreateDecPaintsOnlyRenderersInTheProjectorsViewNotNogaAndRemovesItself()
	{
		Open();
		Host.Frame();
		Assert.Equal("RENDEC", Tex("player1/salt_7").name);
		Assert.Equal("Shoes", Tex("player1/Obuv").name);
		Assert.Equal("Hand", Tex("player1/Hand").name);
		Assert.Null(GameObject.Find("Decal"));
		Assert.Contains("Camera New Game Object renders into RENDEC", Host.Log);
	}

	[Fact]
	public void SaveTexWritesTTAsAJpegNamedPrefixAndName()
	{
		string file = Path.Combine(Application.dataPath, "persiki", "Meshes", "Martin_face.jpg");
		// Deleted first so that reading it back proves this run wrote it.
		File.Delete(file);
		Open();
		Host.Frame();
		byte[] jpg = File.ReadAllBytes(file);
		// FF D8 is the JPEG start-of-image marker, and decoding the bytes must give a 4-pixel-wide
		// image.
		Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpg.Take(2));
		Texture2D back = new Texture2D(1, 1);
		Assert.True(back.LoadImage(jpg));
		Assert.Equal(4, back.width);
	}

	[Fact]
	public void ShowTexAndRenderrDrawTheirTexturesOnScreen()
	{
		Open();
		Host.Frames(2);
		// 1280 / 3 is integer division, so the poster must be 426 wide.
		Assert.Contains(Host.Drawn, d => d.Kind == "Texture" && d.Text == "Poster" && d.Rect.x == 160 && d.Rect.width == 1280 / 3);
		Assert.Contains(Host.Drawn, d => d.Kind == "Texture" && d.Text == "RENDEC" && d.Rect.x == 200 && d.Rect.width == 512);
	}

	[Fact]
	public void BelowGraphLevel3PartQualSwapsTheFakeReflectionAndGoesAndTiltShiftIsOff()
	{
		Open("--graph-level", "2");
		// The materials are taken before the frame because Water and Puddle are destroyed during
		// it, and the held materials still show the swapped _FakeReflect textures.
		Material water = GameObject.Find("Water").renderer.sharedMaterial, puddle = GameObject.Find("Puddle").renderer.sharedMaterial;
		Host.Frame();
		Assert.Null(GameObject.Find("Water"));
		Assert.Null(GameObject.Find("Puddle"));
		Assert.Equal("Reflection", water.GetTexture("_FakeReflect").name);
		Assert.Equal("No reflection", puddle.GetTexture("_FakeReflect").name);
		Assert.False(GameObject.Find("Camera").GetComponent<TiltShift>().enabled);
	}

	[Fact]
	public void AtGraphLevel3OnlyMissingImageEffectsSwitchTiltShiftOff()
	{
		Open("--graph-level", "3");
		Host.Frame();
		Assert.True(GameObject.Find("Camera").GetComponent<TiltShift>().enabled);
		Assert.NotNull(GameObject.Find("Water"));
		Open("--graph-level", "3", "--no-image-effects");
		Host.Frame();
		Assert.False(GameObject.Find("Camera").GetComponent<TiltShift>().enabled);
		Assert.NotNull(GameObject.Find("Water"));
	}

	[Fact]
	public void LightMapPrintsTheFirstLightmapsFarTextureName()
	{
		Open();
		Host.Frames(2);
		Assert.Equal(2, Host.Log.Count(l => l == "LightmapFar-0"));
	}

	[Fact]
	public void CloudPlayBackStartsItsParticleSystem15sIn()
	{
		Open();
		Host.Frame();
		Assert.Equal(15f, GameObject.Find("Clouds").GetComponent<ParticleSystem>().time);
	}

	[Fact]
	public void ClodPushesItsRigidbodyAtRandomEvery3To12Seconds()
	{
		// Seed 5 fixes the random intervals. The output hook records the fixed time of each push
		// over 3600 frames, and each gap must fall between 2.99 and 12.05 seconds.
		Open("--seed", "5");
		List<float> pushes = new List<float>();
		Host.Output = line => { if (line.StartsWith("clod pushed by")) pushes.Add(Time.fixedTime); };
		Host.Frames(60 * 60);
		Host.Output = null;
		Assert.True(pushes.Count >= 5);
		Assert.True(pushes[0] < 0.1f);
		for (int i = 1; i < pushes.Count; i++)
			Assert.InRange(pushes[i] - pushes[i - 1], 2.99f, 12.05f);
		Assert.NotEqual(Vector3.zero, GameObject.Find("clod").rigidbody.velocity);
	}

	[Fact]
	public void EqualTestMovesCam1sStandPointsUnderHomasCamchild()
	{
		Open();
		Transform stand = GameObject.Find("cam 1/camchild/stndpos2").transform;
		// The world position is taken before the frame, because the stand points must move under
		// homa/camchild without moving in the world.
		Vector3 at = stand.position;
		Host.Frame();
		for (int i = 1; i <= 3; i++) Assert.NotNull(GameObject.Find("homa/camchild/stndpos" + i));
		Assert.Equal(0, GameObject.Find("cam 1/camchild").transform.childCount);
		Assert.Equal(at, stand.position);
	}

	[Fact]
	public void BackgroundFigureTurnsLevelTowardGrushaAndSetsRastWithin2AndAHalfUnits()
	{
		Open();
		Transform grusha = GameObject.Find("grusha").transform, near = GameObject.Find("MartinNear").transform;
		// Raising grusha checks that the turn stays level: the expected direction is flattened to
		// y = 0 before it is compared with forward.
		grusha.position += Vector3.up;
		Host.Frame();
		Vector3 toward = grusha.position - near.position;
		toward.y = 0;
		Assert.True(Vector3.Distance(toward.normalized, near.forward) < 1e-4f);
		Assert.True(near.GetComponent<Animator>().GetBool("rast"));
		Assert.False(GameObject.Find("MartinFar").GetComponent<Animator>().GetBool("rast"));
	}
}
