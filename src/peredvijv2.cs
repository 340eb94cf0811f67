using UnityEngine;

/// <summary>
/// The on-screen movement stick, on a GUITexture. A finger on it sets osx from 0 (left edge) to 1
/// (right edge) and osy from -1 (top edge) to 1 (bottom edge): the controllers ease vniz, their
/// "down", toward osy. With no finger the stick rests at exactly 0.5 and 0.
/// </summary>
public class peredvijv2 : MonoBehaviour {

	public static float osx = 0.5f;
	public static float osy;
	/// <summary>True while a finger is on the stick.</summary>
	public static bool usl;
	/// <summary>True while the finger holds the middle: the band the controllers count as near centre.</summary>
	public static bool centre;

	void Update(){
		osx = 0.5f;
		osy = 0f;
		usl = false;
		centre = false;
		Rect r = guiTexture.GetScreenRect();
		foreach(Touch t in Input.touches){
			if(t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled || !guiTexture.HitTest(t.position))
				continue;
			osx = (t.position.x - r.x) / r.width;
			osy = (r.y + r.height / 2 - t.position.y) / (r.height / 2);
			usl = true;
			centre = osx > 0.4f && osx < 0.6f && osy > -0.2f && osy < 0.2f;
			break;
		}
	}
}
