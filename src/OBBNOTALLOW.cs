/*
 * While VideoTexture_Lite.OBBAllow is false, each GUI pass mutes all audio and shows TT on this
 * object's GUITexture. It then draws a message and a quit button. The text is in Russian when the
 * system language is Russian, Ukrainian or Belarusian, and in English otherwise; Start picks the
 * language once.
 */
using UnityEngine;
public class OBBNOTALLOW : MonoBehaviour
{
	private int lang;
	public GUIStyle style;
	public Texture2D TT;
	protected void Start()
	{
		// Font size follows screen width with integer division: a width of 1280 gives 30.
		this.style.fontSize = Screen.width / 42;
		if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian || Application.systemLanguage == SystemLanguage.Belarusian)
		{
			this.lang = 0;
		}
		else
		{
			this.lang = 1;
		}
	}
	protected void OnGUI()
	{
		if (!VideoTexture_Lite.OBBAllow)
		{
			// Set on every GUI pass, so the volume stays at zero as long as the flag is false.
			AudioListener.volume = 0f;
			base.guiTexture.texture = this.TT;
			if (this.lang == 0)
			{
				this.style.fontSize = Screen.width / 42;
				GUI.Label(new Rect(Screen.width / 3 / 2.8f, Screen.height / 4 * 2.8f, Screen.width / 4 * 3, Screen.height), "Не вижу кэш игры. Пожалуйста, переустановите игру с Google Play. (В частности, повторная установка решает проблему.)", this.style);
				// The button font is larger, width/24: 1280 gives 53.
				this.style.fontSize = Screen.width / 24;
				// The button starts one sixth of the way across, is two thirds of the width wide,
				// and sits at seven eighths of the height.
				if (GUI.Button(new Rect(Screen.width / 3 / 2, Screen.height / 8 * 7, Screen.width / 3 * 2, Screen.height), "Выйти...", this.style))
				{
					Application.Quit();
				}
			}
			else
			{
				this.style.fontSize = Screen.width / 42;
				GUI.Label(new Rect(Screen.width / 3 / 2.8f, Screen.height / 4 * 2.8f, Screen.width / 4 * 3, Screen.height), "Expansion File (.OBB) is not available. Please, reinstall the game from Google Play. (Reinstalling will solve the problem.)", this.style);
				this.style.fontSize = Screen.width / 24;
				if (GUI.Button(new Rect(Screen.width / 3 / 2, Screen.height / 8 * 7, Screen.width / 3 * 2, Screen.height), "Quit...", this.style))
				{
					Application.Quit();
				}
			}
		}
	}
}
