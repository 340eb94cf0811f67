using UnityEngine;

/// <summary>
/// The on-screen punch pad, on a GUITexture. A finger coming down on its left or right half sets
/// left or right for that one frame, so a held finger strikes once; its middle fifth is the
/// centre, held for the block, and strikes nothing.
/// </summary>
public class sensupravruki : MonoBehaviour {

	/// <summary>True while a finger is on the pad; with both pads held the strikes are not read.</summary>
	public static bool attach;
	/// <summary>True while no finger is on the pad, so only keys are read.</summary>
	public static bool usl = true;
	public static bool left;
	public static bool right;
	public static bool centre;

	void Update(){
		Read(guiTexture, out attach, out left, out right, out centre);
		usl = !attach;
	}

	/// <summary>The fingers on a pad this frame; the kick pad reads its own the same way.</summary>
	internal static void Read(GUITexture pad, out bool attach, out bool left, out bool right, out bool centre){
		attach = false;
		left = false;
		right = false;
		centre = false;
		Rect r = pad.GetScreenRect();
		foreach(Touch t in Input.touches){
			if(t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled || !pad.HitTest(t.position))
				continue;
			attach = true;
			float x = (t.position.x - r.x) / r.width;
			if(x > 0.4f && x < 0.6f){
				centre = true;
			}else if(t.phase == TouchPhase.Began){
				if(x < 0.5f)
					left = true;
				else
					right = true;
			}
		}
	}
}
