/*
 * Shows the fight count stored under PlayerPrefs "FN" as a GUIText at twice the GUITexture's
 * colour, and deactivates the object while that count is 0. OnGUI draws the "SurvCount" survival
 * score when it is present and nonzero.
 */
using UnityEngine;

public class FightNum : MonoBehaviour {

	GUIText tex;
	GUITexture textur;

	public GUIStyle text;

	Rect rect;

	void Start ()
	{
		tex = guiText;
		textur = guiTexture;

		// Creating FN as 0 on first run means Update deactivates the object on its first frame.
		if(!PlayerPrefs.HasKey("FN"))
		PlayerPrefs.SetInt("FN", 0);

		text.fontSize = Screen.width/40;
		rect = new Rect(Screen.width - Screen.width/5f, 0 + Screen.height/45, Screen.width/10, Screen.width/10);
	}

	// Update is called once per frame
	void Update () 
	{
			tex.color = textur.color*2f;

		if(PlayerPrefs.GetInt("FN")==0)
		{
			tex.enabled = false;
			// Deactivation takes effect after this frame, so the text lines below still run once.
			gameObject.SetActive(false);
		}

		tex.text = language.fightsnum+PlayerPrefs.GetInt("FN");
		tex.fontSize = Screen.width/48;
		tex.pixelOffset = new Vector2(Screen.width/3.3f, Screen.height/2.38f);
	}

	void OnGUI ()
	{
		if(PlayerPrefs.HasKey("SurvCount") && PlayerPrefs.GetInt("SurvCount") != 0)
		{
		GUI.color = textur.color;
		GUI.Label(rect, language.survival+": "+PlayerPrefs.GetInt("SurvCount"), text);
		}
	}
}
