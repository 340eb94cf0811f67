/*
 * Runs the startup loading screen. Awake forces top quality and GraphLevel 4, and Start sets the
 * loading text, its language and the lite flag, and on Windows loads the main menu at once. Update
 * advances time and acts once it passes 1, 2 and 3. At 2 it picks GraphLevel once from the
 * frame-rate range that LateUpdate samples, then at 3 loads the main menu or switches to the
 * licence window. OnGUI draws that window, whose Start button loads Mainmenu2 and can save a
 * don't-show-again flag.
 */
using System;
using UnityEngine;
public class Quality_Control : MonoBehaviour
{
	public GameObject obj1;
	public GameObject obj2;
	public GameObject obj3;
	public GameObject obj4;
	public GameObject obj5;
	private float time;
	private float Delta;
	private int frames;
	private float fps;
	public static bool LowPers;
	private GameObject TextLoad;
	private bool pr = true;
	private bool pr2 = true;
	/// <summary>
	/// Starts at infinity so the first sample always replaces it; maxfps starts at 0 for the same
	/// reason.
	/// </summary>
	public static float minfps = float.PositiveInfinity;
	public static float maxfps;
	public static int lang;
	public bool LiteVersion;
	public static bool isLite;
	private bool Switch;
	/// <summary>
	/// Graphics tier from 1 to 4 read by other scripts; PartQual strips reflection objects below 3.
	/// </summary>
	public static int GraphLevel = 4;
	/// <summary>
	/// When false, Update treats the intro as past 5 seconds and runs the 1 and 3 second branches
	/// on the same frame.
	/// </summary>
	public static bool Movie = true;
	public GUISkin skin;
	public GUIStyle box;
	public GUIStyle text;
	public GUIStyle galka;
	private bool bolsheNePokaz;
	private bool close;
	/// <summary>
	/// Runs before Start. Because "QUAL" is written here, the later HasKey("QUAL") checks find the
	/// key already set.
	/// </summary>
	private void Awake()
	{
		PlayerPrefs.SetInt("arcad", 15);
		PlayerPrefs.SetInt("arcado", 15);
		QualitySettings.SetQualityLevel(5, true);
		PlayerPrefs.SetInt("QUAL", 1);
		Quality_Control.GraphLevel = 4;
	}
	protected void Start()
	{
		// Sizes scale with width: 1920 gives a box font of 53 and a text font of 40.
		this.box.fontSize = Screen.width / 36;
		this.text.fontSize = Screen.width / 48;
		Quality_Control.isLite = this.LiteVersion;
		DisplayEF.Zatemnenie(1f, true, true);
		this.TextLoad = GameObject.Find("load");
		// lang 0 means Russian text and 1 means English; the value is static and is read again in
		// OnGUI.
		if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian || Application.systemLanguage == SystemLanguage.Belarusian)
		{
			this.TextLoad.guiText.text = "Загрузка...";
			Quality_Control.lang = 0;
		}
		else
		{
			this.TextLoad.guiText.text = "Loading...";
			Quality_Control.lang = 1;
		}
		this.TextLoad.guiText.fontSize = Screen.width / 16;
		// Integer division keeps the text near the top left: height 1080 gives 1080/16*15 = 1005.
		this.TextLoad.guiText.pixelOffset = new Vector2(Screen.width / 26, Screen.height / 16 * 15);
		if (SystemInfo.operatingSystem.Contains("Windows"))
		{
			if (!Quality_Control.isLite)
			{
				Application.LoadLevel("Mainmenu2");
			}
			else
			{
				Application.LoadLevel("Mainmenu2_Lite");
			}
		}
	}
	protected void Update()
	{
		DisplayEF.Zatemnenie(1f, true, true);
		if (!this.Switch)
		{
			this.time += Time.deltaTime;
			if (!Quality_Control.Movie)
			{
				this.time = 5f;
			}
			if (this.time != 0f && this.pr2)
			{
				this.TextLoad.guiText.enabled = true;
				this.pr2 = false;
			}
			if (this.time > 1f)
			{
				this.TextLoad.guiText.fontSize = Screen.width / 16;
				this.TextLoad.guiText.pixelOffset = new Vector2(Screen.width / 26, Screen.height / 16 * 15);
				this.Delta += Time.deltaTime;
				this.frames++;
				if (this.time > 2f && this.pr)
				{
					// The estimate is the midpoint of the sampled range: min 10 and max 30 give
					// 20, which is GraphLevel 3. Below 20 only non-iPhone platforms get tiers 1 or
					// 2 and LowPers; on iPhone such a value leaves GraphLevel unchanged.
					this.fps = (Quality_Control.maxfps + Quality_Control.minfps) / 2f;
					if (this.fps <= 13f && Application.platform != RuntimePlatform.IPhonePlayer)
					{
						Quality_Control.LowPers = true;
						Quality_Control.GraphLevel = 1;
					}
					else if (this.fps > 13f && this.fps < 20f && Application.platform != RuntimePlatform.IPhonePlayer)
					{
						Quality_Control.LowPers = true;
						Quality_Control.GraphLevel = 2;
					}
					else if (this.fps >= 20f && this.fps < 28f)
					{
						Quality_Control.GraphLevel = 3;
					}
					else if (this.fps >= 28f)
					{
						Quality_Control.GraphLevel = 4;
					}
					if (!PlayerPrefs.HasKey("QUAL"))
					{
						QualitySettings.SetQualityLevel(3, true);
						PlayerPrefs.SetInt("QUAL", 1);
					}
					this.pr = false;
				}
			}
			if (this.time > 3f)
			{
				if (!PlayerPrefs.HasKey("QUAL"))
				{
					QualitySettings.SetQualityLevel(2, true);
					PlayerPrefs.SetInt("QUAL", 1);
				}
				// GraphLevel is set to 4 here whatever the measurement chose.
				Quality_Control.GraphLevel = 4;
				if (!Quality_Control.isLite)
				{
					UnityEngine.Object.Destroy(GameObject.Find("LOGO"));
					// The licence window is skipped if it was dismissed earlier with the box
					// ticked, or on iPhone.
					if (PlayerPrefs.HasKey("bolsheNePokaz") || Application.platform == RuntimePlatform.IPhonePlayer)
					{
						Application.LoadLevel("Mainmenu2");
					}
					else
					{
						// Switch stops this Update logic and lets OnGUI draw the window.
						this.Switch = true;
						this.TextLoad.guiText.enabled = false;
					}
				}
				else
				{
					Application.LoadLevel("Mainmenu2_Lite");
				}
			}
		}
	}
	protected void OnGUI()
	{
		if (this.Switch && !this.close)
		{
			if (Quality_Control.lang == 0)
			{
				// Window id 21 uses the same rectangle for both languages; only the callback and
				// the title differ.
				GUI.Window(21, new Rect((float)(Screen.width / 6), (float)(Screen.width / 15), (float)Screen.width / 1.5f, (float)Screen.height / 1.2f), new GUI.WindowFunction(this.Soglashenie), "ЛИЦЕНЗИОННОЕ СОГЛАШЕНИЕ", this.box);
			}
			else
			{
				GUI.Window(21, new Rect((float)(Screen.width / 6), (float)(Screen.width / 15), (float)Screen.width / 1.5f, (float)Screen.height / 1.2f), new GUI.WindowFunction(this.License), "LICENSE AGREEMENT", this.box);
			}
		}
	}
	/// <summary>
	/// Draws the English notice, the toggle and the Start button. Start closes the window, shows
	/// the loading text again, loads Mainmenu2 and stores the toggle when it is ticked.
	/// </summary>
	private void License(int id)
	{
		GUI.Label(new Rect((float)Screen.width / 14f, (float)Screen.height / 7f, (float)Screen.width / 1.9f, (float)Screen.height / 5f), "Attention! This product is not free. Any distribution of copies of the application without author's permission is a violation of copyright law, and use it without licensed purchase. If you own an illegal copy, please buy it on Google Play.", this.text);
		GUI.Label(new Rect((float)(-(float)Screen.width) / 30f, (float)Screen.height / 2.3f, (float)Screen.width / 1.9f, (float)Screen.height / 5f), "Do not show again", this.text);
		this.bolsheNePokaz = GUI.Toggle(new Rect((float)Screen.width / 2.4f, (float)Screen.height / 2.1f, (float)(Screen.width / 30), (float)(Screen.width / 30)), this.bolsheNePokaz, string.Empty, this.galka);
		if (GUI.Button(new Rect((float)Screen.width / 2.1f, (float)Screen.height / 1.35f, (float)Screen.width / 7f, (float)Screen.height / 15f), "Start", this.text))
		{
			this.TextLoad.guiText.enabled = true;
			this.close = true;
			Application.LoadLevel("Mainmenu2");
			if (this.bolsheNePokaz)
			{
				PlayerPrefs.SetInt("bolsheNePokaz", 1);
				// Save writes the flag out immediately rather than waiting for the application to
				// quit.
				PlayerPrefs.Save();
			}
		}
	}
	/// <summary>
	/// Russian twin of License, with the same layout and the same Start handling.
	/// </summary>
	private void Soglashenie(int id)
	{
		GUI.Label(new Rect((float)Screen.width / 14f, (float)Screen.height / 7f, (float)Screen.width / 1.9f, (float)Screen.height / 5f), "Внимание! Данная продукция не является бесплатной. Любое распространение копий данного приложения без разрешения автора, является нарушением закона об авторском праве, а также использование без лицензированного приобретения. В случае                     если вы владеете нелегальной копией, просим вас приобрести ее в Google Play.", this.text);
		GUI.Label(new Rect((float)(-(float)Screen.width) / 30f, (float)Screen.height / 2.3f, (float)Screen.width / 1.9f, (float)Screen.height / 5f), "Больше не показывать", this.text);
		this.bolsheNePokaz = GUI.Toggle(new Rect((float)Screen.width / 2.4f, (float)Screen.height / 2.1f, (float)(Screen.width / 30), (float)(Screen.width / 30)), this.bolsheNePokaz, string.Empty, this.galka);
		if (GUI.Button(new Rect((float)Screen.width / 2.1f, (float)Screen.height / 1.35f, (float)Screen.width / 7f, (float)Screen.height / 15f), "Начать", this.text))
		{
			this.TextLoad.guiText.enabled = true;
			this.close = true;
			Application.LoadLevel("Mainmenu2");
			if (this.bolsheNePokaz)
			{
				PlayerPrefs.SetInt("bolsheNePokaz", 1);
				PlayerPrefs.Save();
			}
		}
	}
	/// <summary>
	/// While pr is true and time is past 1, each frame's rate 1/deltaTime widens the min and max
	/// range: a delta of 0.05 gives 20 fps.
	/// </summary>
	protected void LateUpdate()
	{
		if (this.time > 1f && this.pr)
		{
			if (Quality_Control.minfps > 1f / Time.deltaTime)
			{
				Quality_Control.minfps = 1f / Time.deltaTime;
			}
			if (Quality_Control.maxfps < 1f / Time.deltaTime)
			{
				Quality_Control.maxfps = 1f / Time.deltaTime;
			}
		}
	}
}
